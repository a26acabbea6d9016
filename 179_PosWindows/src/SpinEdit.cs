/*
 * A numeric spin control that steps a nullable integer up or down by one while an arrow is held,
 * speeding up the longer it is held, and stops at MinValue or MaxValue. Pressing an arrow sets
 * Active and starts a System.Threading.Timer. Each tick is moved onto the dispatcher thread,
 * changes EditValue, and swaps in a new timer with a shorter interval. Releasing the arrow
 * disposes the timer and resets the speed-up. DisplayTextConverter builds the shown text from
 * EditValue and EditFormat.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Pos.Common.Mvvm.Dispatcher;

namespace Pos.Windows
{
	/// <summary>
	/// "Spin edit" created arrow keys on left to show to adjust the value.
	/// Value shows on right portion. Click on an up or down arrow to increase or decrease the value it's bound to
	/// </summary>
	public partial class SpinEdit : IDisposable
	{
		/// <summary>
		/// Changing Active shows or hides the focus rectangle and raises ActiveChanged (see
		/// OnPropertyChanged).
		/// </summary>
		public static readonly DependencyProperty ActiveProperty =
			DependencyProperty.Register("Active", typeof(bool), typeof(SpinEdit),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty EditFormatProperty =
			DependencyProperty.Register("EditFormat", typeof(string), typeof(SpinEdit),
			new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		/// <summary>
		/// A null EditValue shows as empty text, and the first timer tick then stops the spin
		/// without changing anything.
		/// </summary>
		public static readonly DependencyProperty EditValueProperty =
			DependencyProperty.Register("EditValue", typeof(int?), typeof(SpinEdit),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		/// <summary>
		/// By default the bounds cover the full int range, so only an explicit MinValue or MaxValue
		/// stops the spin early.
		/// </summary>
		public static readonly DependencyProperty MaxValueProperty =
			DependencyProperty.Register("MaxValue", typeof(int), typeof(SpinEdit),
			new FrameworkPropertyMetadata(int.MaxValue));

		public static readonly DependencyProperty MinValueProperty =
			DependencyProperty.Register("MinValue", typeof(int), typeof(SpinEdit),
			new FrameworkPropertyMetadata(int.MinValue));

		private enum ValueChangeType
		{
			Decrease = 0,
			Increase = 1
		}

		/// <summary>
		/// A public delegate field, not an event, raised each time Active changes.
		/// </summary>
		public EventHandler ActiveChanged;
		private Timer _valueChangeTimer;

		public SpinEdit()
		{
			InitializeComponent();

			_text.DataContext = this;
		}

		public bool Active
		{
			get
			{
				return (bool)GetValue(ActiveProperty);
			}

			set
			{
				SetValue(ActiveProperty, value);
			}
		}

		public string EditFormat
		{
			get
			{
				return (string)GetValue(EditFormatProperty);
			}

			set
			{
				SetValue(EditFormatProperty, value);
			}
		}

		public int? EditValue
		{
			get
			{
				return (int?)GetValue(EditValueProperty);
			}

			set
			{
				SetValue(EditValueProperty, value);
			}
		}

		public int MaxValue
		{
			get
			{
				return (int)GetValue(MaxValueProperty);
			}

			set
			{
				SetValue(MaxValueProperty, value);
			}
		}

		public int MinValue
		{
			get
			{
				return (int)GetValue(MinValueProperty);
			}

			set
			{
				SetValue(MinValueProperty, value);
			}
		}

		private void DecreaseValue_MouseDown(object sender, MouseEventArgs e)
		{
			Active = true;
			// A due time of 0 makes the first step happen at once. The 1000 ms period is only used
			// until that first tick replaces the timer with a faster one.
			_valueChangeTimer = new Timer(ValueChangeTimer_Fired, ValueChangeType.Decrease, 0, 1000);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// With disposing false, nothing is released.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_valueChangeTimer?.Dispose();
				_valueChangeTimer = null;
			}
		}

		private void EditArea_MouseDown(object sender, MouseEventArgs e)
		{
			Active = true;
		}

		private void IncreaseValue_MouseDown(object sender, MouseEventArgs e)
		{
			Active = true;
			_valueChangeTimer = new Timer(ValueChangeTimer_Fired, ValueChangeType.Increase, 0, 1000);
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == ActiveProperty)
			{
				// Hidden rather than Collapsed, so showing the focus rectangle does not change the
				// layout.
				_focusRect.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Hidden;
				ActiveChanged?.Invoke(this, System.EventArgs.Empty);
			}
		}

		private void ReleaseTimer()
		{
			if (_valueChangeTimer != null)
			{
				_valueChangeTimer.Dispose();
				_valueChangeTimer = null;
				// Resets the speed-up so the next press starts again at the slow rate.
				_valueChangeElapsed = 1;
			}
		}

		private int _valueChangeElapsed = 1;

		private void ValueChangeTimer_Fired(object changeType)
		{
			// Timer callbacks run on a thread-pool thread. The tick is posted back to the
			// dispatcher so the dependency properties are read and set on the UI thread.
			if (Thread.CurrentThread != DispatcherService.GetDispatcher().Thread)
			{
				DispatcherService.BeginInvoke(new Action<object>(ValueChangeTimer_Fired), changeType);
				return;
			}

			// A tick queued before the button was released finds no timer and is dropped.
			if (_valueChangeTimer == null)
			{
				return;
			}

			// Nothing to step from, so the spin ends.
			if (!EditValue.HasValue)
			{
				ReleaseTimer();
				return;
			}

			++_valueChangeElapsed;

			// Reaching a bound releases the timer, so a held arrow stops at the limit instead of
			// ticking without effect.
			if ((ValueChangeType)changeType == ValueChangeType.Decrease)
			{
				if (EditValue.Value - 1 >= MinValue)
				{
					EditValue = EditValue - 1;
				}
				else
				{
					ReleaseTimer();
					return;
				}
			}
			else if ((ValueChangeType)changeType == ValueChangeType.Increase)
			{
				if (EditValue.Value + 1 <= MaxValue)
				{
					EditValue = EditValue + 1;
				}
				else
				{
					ReleaseTimer();
					return;
				}
			}

			// The timer is replaced rather than given a new period, so each tick sets the interval
			// for the next one.
			if (_valueChangeTimer != null)
			{
				_valueChangeTimer.Dispose();
				_valueChangeTimer = null;
			}

			// Interval is 1000 / _valueChangeElapsed, down to a floor of 100 ms. After the first
			// tick the counter is 2, giving 500 ms, then 333, 250, 200, and so on. From the ninth
			// tick on (counter 10) it stays at 100 ms.
			var iInterval = _valueChangeElapsed >= 10 ? 100 : 1000 / _valueChangeElapsed;
			_valueChangeTimer = new Timer(ValueChangeTimer_Fired, changeType, iInterval, iInterval);
		}

		/// <summary>
		/// Handles button release, and possibly the pointer leaving, to stop the repeat.
		/// </summary>
		private void ValueChangeTimer_Release(object sender, MouseEventArgs e)
		{
			ReleaseTimer();
		}
	} //End class SpinEdit

	/// <summary>
	/// Expects values in the order [EditValue, EditFormat]. Any other count gives empty text.
	/// </summary>
	class DisplayTextConverter : IMultiValueConverter
	{
		public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values.Count() == 2)
			{
				// A value that is not a boxed int becomes null here and shows as empty.
				int? selectedValue = values[0] as int?;
				var format = values[1] as string;

				if (!selectedValue.HasValue)
				{
					return String.Empty;
				}

				if (String.IsNullOrEmpty(format))
				{
					return selectedValue.Value.ToString();
				}

				// The format is a composite format with the value as argument 0, so "{0} min" with
				// 5 gives "5 min".
				return String.Format(format, selectedValue.Value);
			}

			return string.Empty;
		}

		public object[] ConvertBack(object value, System.Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
} //End namespace Pos.Windows
