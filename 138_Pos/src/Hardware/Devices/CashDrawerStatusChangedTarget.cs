using System;
using System.Windows;
using Pos.Windows;

namespace Pos.Hardware.Devices
{
		/// <summary>
		/// A uielement to action mapping for a cash drawer status changed event.
		/// </summary>
		internal class CashDrawerStatusChangedTarget
		{
			#region Constructor

			/// <summary>
			/// Initializes a new instance of the <see cref="CashDrawerStatusChangedTarget" /> class.
			/// </summary>
			internal CashDrawerStatusChangedTarget(UIElement target, Action<ICashDrawerStatusChange> statusChangeAction)
			{
				// One stack entry for cash drawer status events; only the newest entry receives
				// them.
				_target = target;
				_statusChangeAction = statusChangeAction;
			}
			#endregion

			#region Internal Properties

			internal Action<ICashDrawerStatusChange> StatusChangeAction => _statusChangeAction;

			internal UIElement Target => _target;
			#endregion

			#region Private Instance Fields

			private readonly Action<ICashDrawerStatusChange> _statusChangeAction;
			private readonly UIElement _target;
			#endregion
		}
}
