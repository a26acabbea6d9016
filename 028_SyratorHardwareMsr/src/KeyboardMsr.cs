using System;
using System.Windows;
using System.Windows.Input;

namespace Syrator.Hardware.Msr
{
	/// <summary>
	/// Keyboard-wedge reader. It captures key presses on Target, rebuilds the typed characters, and
	/// parses them as tracks once the keys stop arriving.
	/// </summary>
	public class KeyboardMsr : IDisposable
	{
		#region Private Fields

		private const int DefaultProcessingWait = 350;
		private readonly object _lockObject = new object();
		private readonly Action<MagStripeData> _readAction;
		private readonly System.Threading.Timer _processingTimer;
		private UIElement _target;
		private string _trackData = string.Empty;
		private int _lastKeyTick;

		#endregion Private Fields

		#region Constructor

		public KeyboardMsr(Action<MagStripeData> readAction)
		{
			_readAction = readAction;
			_processingTimer = new System.Threading.Timer(Timer_Callback);
		}

		#endregion Constructor

		#region Public Properties

		public UIElement Target
		{
			get
			{
				return _target;
			}
			set
			{
				// Unhooks the old element before hooking the new one, so keys are never captured
				// twice. Any partial swipe is discarded.
				if (_target != null)
				{
					_target.PreviewKeyDown -= Target_PreviewKeyDown;
				}

				if (value != null)
				{
					value.PreviewKeyDown += Target_PreviewKeyDown;
				}

				lock (_lockObject)
				{
					Reset();
				}

				this._target = value;
			}
		}

		#endregion Public Properties

		#region Static Related

		public static event EventHandler KeySentEvent;

		#endregion Static Related

		#region Private Methods

		/* Processing of data is ment to be delayed until after all keys are pressed.
		 * It is desireable to process the data before the POS tries to use the MSR 
		 * class, but have allow for the keys to actually arrive before processing.
		 * 
		 * This delay is based on the time between key strokes.  This number is doubled and 
		 * used to set a delay on a further KeyDown event.  If no other KeyDown event is
		 * fired by the system then we assume that all keys have arrived.
		 */
		private void Target_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			//Stop the timer because we have found a new key.
			_processingTimer.Change(-1, -1);

			int processingWait;

			lock (_lockObject)
			{
				char c = TranslateKey(e.Key);
				if (c != '\0')
				{
					_trackData += c.ToString();
				}

				// Fires for every key, including untranslated ones, which are sent as '\0'.
				if (KeySentEvent != null)
				{
					KeySentEvent(c, EventArgs.Empty);
				}

				var previousKeyTick = _lastKeyTick;
				_lastKeyTick = Environment.TickCount;
				// The wait is twice the gap since the last key, but never under 350 ms. For
				// example, a 200 ms gap gives 400 ms, and a 100 ms gap gives 350 ms.
				processingWait = previousKeyTick == 0 ? DefaultProcessingWait : Math.Max(DefaultProcessingWait, (_lastKeyTick - previousKeyTick) * 2);
			}

			// Marking the key handled stops the swiped characters from also reaching the focused
			// control.
			e.Handled = true;

			//Delay processing the data on the keypress
			this._processingTimer.Change(processingWait, -1);
		}

		/// <summary>
		/// Runs on a thread-pool thread, so _readAction is not called on the UI thread.
		/// </summary>
		private void Timer_Callback(System.Object state)
		{
			string track1, track2, track3;
			lock (_lockObject)
			{
				MagCardHelper.Parse(_trackData, out track1, out track2, out track3);
				Reset();
			}

			var magData = new MagStripeData(track1, track2, track3);

			this._readAction(magData);
		}

		/// <summary>
		/// The caller must hold _lockObject. Clearing _lastKeyTick makes the next key use the
		/// default wait.
		/// </summary>
		private void Reset()
		{
			_lastKeyTick = 0;
			_trackData = String.Empty;
			this._processingTimer.Change(-1, -1);
		}

		///<param name="key">The key to translate.</param>
		private char TranslateKey(Key key)
		{
			const char SPACE = ' ';

			bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
			//This is only supported for english keyboard layouts, but without this many characters will not work
			//that are typically associated with that keyboard layout, which are much more likely to appear in the swipe data.
			bool capsLock = shift || Keyboard.IsKeyToggled(Key.Capital);

			switch (key)
			{
				case Key.D0:
					return (shift ? ')' : '0');

				case Key.D1:
					return (shift ? '!' : '1');

				case Key.D2:
					return (shift ? '@' : '2');

				case Key.D3:
					return (shift ? '#' : '3');

				case Key.D4:
					return (shift ? '$' : '4');

				case Key.D5:
					return (shift ? '%' : '5');

				case Key.D6:
					return (shift ? '^' : '6');

				case Key.D7:
					return (shift ? '&' : '7');

				case Key.D8:
					return (shift ? '*' : '8');

				case Key.D9:
					return (shift ? '(' : '9');

				case Key.A:
					return (capsLock ? 'A' : 'a');

				case Key.B:
					return (capsLock ? 'B' : 'b');

				case Key.C:
					return (capsLock ? 'C' : 'c');

				case Key.D:
					return (capsLock ? 'D' : 'd');

				case Key.E:
					return (capsLock ? 'E' : 'e');

				case Key.F:
					return (capsLock ? 'F' : 'f');

				case Key.G:
					return (capsLock ? 'G' : 'g');

				case Key.H:
					return (capsLock ? 'H' : 'h');

				case Key.I:
					return (capsLock ? 'I' : 'i');

				case Key.J:
					return (capsLock ? 'J' : 'j');

				case Key.K:
					return (capsLock ? 'K' : 'k');

				case Key.L:
					return (capsLock ? 'L' : 'l');

				case Key.M:
					return (capsLock ? 'M' : 'm');

				case Key.N:
					return (capsLock ? 'N' : 'n');

				case Key.O:
					return (capsLock ? 'O' : 'o');

				case Key.P:
					return (capsLock ? 'P' : 'p');

				case Key.Q:
					return (capsLock ? 'Q' : 'q');

				case Key.R:
					return (capsLock ? 'R' : 'r');

				case Key.S:
					return (capsLock ? 'S' : 's');

				case Key.T:
					return (capsLock ? 'T' : 't');

				case Key.U:
					return (capsLock ? 'U' : 'u');

				case Key.V:
					return (capsLock ? 'V' : 'v');

				case Key.W:
					return (capsLock ? 'W' : 'w');

				case Key.X:
					return (capsLock ? 'X' : 'x');

				case Key.Y:
					return (capsLock ? 'Y' : 'y');

				case Key.Z:
					return (capsLock ? 'Z' : 'z');

				case Key.NumPad0:
					return '0';

				case Key.NumPad1:
					return '1';

				case Key.NumPad2:
					return '2';

				case Key.NumPad3:
					return '3';

				case Key.NumPad4:
					return '4';

				case Key.NumPad5:
					return '5';

				case Key.NumPad6:
					return '6';

				case Key.NumPad7:
					return '7';

				case Key.NumPad8:
					return '8';

				case Key.NumPad9:
					return '9';

				case Key.Multiply:
					return '*';

				case Key.Add:
					return '+';

				case Key.Subtract:
					return '-';

				case Key.Decimal:
					return '.';

				case Key.Divide:
					return '/';
				case Key.OemPlus:
					return (shift ? '+' : '=');

				case Key.Oem2:
					return (shift ? '?' : '/');

				case Key.Oem1:
					return (shift ? ':' : ';');

				case Key.Space:
					return SPACE;

					// No default
			}

			// Keys not listed here give '\0' and are not added to the track data.
			return '\0';
		}

		#endregion Private Methods
		
		#region IDisposable Related

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_target != null)
				{
					_target.PreviewKeyDown -= Target_PreviewKeyDown;
					_target = null;
				}
				_processingTimer.Dispose();
			}
		}

		#endregion IDisposable Related
	}
}
