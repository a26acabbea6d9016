/*
 * Holds a panel control that lists open parties. It adds flags for which kinds of party to show,
 * whether to show arrow keys, and a behavior with a parameter string. It is built with no panel
 * options, so the base streams none of the optional colour, font or template fields for it. Write
 * emits the base fields and then these fields in declaration order, and Read restores them in the
 * same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The list of open parties (tabs, tables, future orders) on a panel; a touch runs its behavior.
	/// </summary>
	[DataContract]
	public class PartyList : PanelControl
	{
		private ButtonBehavior _behavior;
		private string _behaviorParameters;
		private bool _showArrowKeys;
		private bool _showFutureOrders;
		private bool _showTables;
		private bool _showTabs;

		/// <summary>
		/// With PanelControlOptions.None, every optional field in the base is skipped when
		/// streaming, so those properties are not preserved through Read and Write.
		/// </summary>
		public PartyList()
			: base(PanelControlType.PartyList, PanelControlOptions.None)
		{
		}

		[DataMember]
		public ButtonBehavior Behavior
		{
			get { return _behavior; }
			set { SetProperty(ref _behavior, value); }
		}

		[DataMember]
		public string BehaviorParameters
		{
			get { return _behaviorParameters; }
			set { SetProperty(ref _behaviorParameters, value); }
		}

		[DataMember]
		public bool ShowArrowKeys
		{
			get { return _showArrowKeys; }
			set { SetProperty(ref _showArrowKeys, value); }
		}

		[DataMember]
		public bool ShowFutureOrders
		{
			get { return _showFutureOrders; }
			set { SetProperty(ref _showFutureOrders, value); }
		}

		[DataMember]
		public bool ShowTables
		{
			get { return _showTables; }
			set { SetProperty(ref _showTables, value); }
		}

		[DataMember]
		public bool ShowTabs
		{
			get { return _showTabs; }
			set { SetProperty(ref _showTabs, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// The behavior travels as a 16-bit signed value, so its values must fit -32768..32767.
			_behavior = (ButtonBehavior)reader.ReadInt16();
			// The parameter string may be null and round-trips as null. This class stores it
			// without parsing it.
			_behaviorParameters = reader.ReadStringNull();
			_showArrowKeys = reader.ReadBoolean();
			_showFutureOrders = reader.ReadBoolean();
			_showTables = reader.ReadBoolean();
			_showTabs = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt16((short)_behavior);
			writer.WriteStringNull(_behaviorParameters);
			writer.WriteBoolean(_showArrowKeys);
			writer.WriteBoolean(_showFutureOrders);
			writer.WriteBoolean(_showTables);
			writer.WriteBoolean(_showTabs);
		}
	}
}
