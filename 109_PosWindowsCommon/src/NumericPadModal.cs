/*
 * Shows a modal number-entry window around a NumericPadControl and reports whether it was closed
 * with OK. Show copies Title into the heading, borrows an owner and its size, subscribes to the
 * card and fingerprint readers when allowed, runs ShowDialog, and unsubscribes in finally. The OK
 * button goes through Accept, which closes the window only for an in-range entry, and with
 * EnforceRounding only for one that payment rounding leaves unchanged. A reader event skips those
 * checks, clears the entry and closes with OK.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Syrator.Windows;
using Pos.Hardware.Devices;

namespace Pos.Windows.Common
{
    /// <summary>
    /// Modal number entry: a title, an optional subtitle (InitialValue), the pad, OK and Cancel.
    /// With AllowMsr or AllowFingerprint, a card swipe or a finger read also closes it with OK
    /// (Track1Data/Track2Data or Sample hold what was read).
    /// </summary>
    public class NumericPadModal : PosBaseWindow
    {
        private readonly TextBlock _title = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, FontSize = 22, TextWrapping = TextWrapping.Wrap };
        private readonly TextBlock _subtitle = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, Visibility = Visibility.Collapsed };

        public NumericPadModal()
        {
            WindowStyle = WindowStyle.None;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Width = 400;
            Height = 560;

            // IsDefault lets Enter trigger the same Accept check as a tap on OK.
            var ok = new Button { Content = "OK", MinHeight = 60, IsDefault = true };
            ok.Click += (s, e) => Accept();
            // IsCancel closes the window with DialogResult false without a handler, so Show
            // returns false.
            var cancel = new Button { Content = "Cancel", MinHeight = 60, IsCancel = true };
            var buttons = new UniformGrid { Columns = 2 };
            buttons.Children.Add(cancel);
            buttons.Children.Add(ok);

            var layout = new DockPanel();
            DockPanel.SetDock(_title, Dock.Top);
            DockPanel.SetDock(_subtitle, Dock.Top);
            DockPanel.SetDock(buttons, Dock.Bottom);
            layout.Children.Add(_title);
            layout.Children.Add(_subtitle);
            layout.Children.Add(buttons);
            // The pad is added last so the DockPanel's last child fills the space left by the
            // docked title, subtitle and buttons.
            layout.Children.Add(NumericPad);
            Content = layout;

            // Typed digits go through Press one at a time, so MaxDigits and the leading-zero rule
            // apply just as for on-screen keys.
            TextInput += (s, e) => { if (e.Text.Length == 1 && char.IsDigit(e.Text[0])) NumericPad.Press(e.Text); };
            // Backspace clears the whole entry, not just the last digit.
            KeyDown += (s, e) => { if (e.Key == Key.Back) NumericPad.Press("Clear"); };
        }

        /// <summary>
        /// The initializer runs before the constructor body, so NumericPad already exists when the
        /// layout adds it and the key handlers use it.
        /// </summary>
        public NumericPadControl NumericPad { get; } = new NumericPadControl();

        /// <summary>Takes the owner's size when shown (the default).</summary>
        public bool InheritOwnerSize { get; set; } = true;

        /// <summary>The text shown under the title when SubtitleVisibility is Visible.</summary>
        public string InitialValue
        {
            get { return _subtitle.Text; }
            set { _subtitle.Text = value; }
        }

        public Visibility SubtitleVisibility
        {
            get { return _subtitle.Visibility; }
            set { _subtitle.Visibility = value; }
        }

        public bool AllowFingerprint { get; set; }

        public bool AllowMsr { get; set; }

        /// <summary>Accepts only an amount that the location's payment rounding leaves unchanged.</summary>
        public bool EnforceRounding { get; set; }

        /// <summary>The fingerprint read while the pad was open, if any.</summary>
        public byte[] Sample { get; private set; }

        public string Track1Data { get; private set; }

        public string Track2Data { get; private set; }

        /// <summary>Shows the pad modally; true when it was closed with OK.</summary>
        public new bool Show()
        {
            _title.Text = Title;
            if (Owner == null)
            {
                // If no active PosBaseWindow is found, Owner stays null and the size is not
                // inherited.
                Owner = WindowHelper.ActiveWindow<PosBaseWindow>();
            }
            if (InheritOwnerSize && Owner != null)
            {
                Width = Owner.ActualWidth;
                Height = Owner.ActualHeight;
                WindowState = Owner.WindowState;
            }

            if (AllowMsr)
            {
                // Dispatcher.Invoke moves the reader callback onto the window's thread before it
                // touches properties and DialogResult.
                DeviceManager.SubscribeMagStripeReader(this, data => Dispatcher.Invoke(() =>
                {
                    Track1Data = data.Track1;
                    Track2Data = data.Track2;
                    // The entry is cleared so a caller that gets true can tell a swipe from a
                    // keyed value.
                    NumericPad.Value = string.Empty;
                    DialogResult = true;
                }));
            }
            if (AllowFingerprint)
            {
                DeviceManager.SubscribeFingerprintReader(data => Dispatcher.Invoke(() =>
                {
                    Sample = data.Sample;
                    NumericPad.Value = string.Empty;
                    DialogResult = true;
                }));
            }

            // The finally block unsubscribes the readers even if ShowDialog throws.
            try
            {
                return ShowDialog() == true;
            }
            finally
            {
                if (AllowFingerprint)
                {
                    DeviceManager.UnsubscribeFingerprintReader();
                }
                if (AllowMsr)
                {
                    DeviceManager.UnsubscribeMagStripeReader();
                }
            }
        }

        private void Accept()
        {
            // An entry outside MinRange..MaxRange keeps the pad open.
            if (NumericPad.IsInRange && (!EnforceRounding || IsRounded()))
            {
                // Setting DialogResult closes the window and makes ShowDialog return true.
                DialogResult = true;
            }
        }

        private bool IsRounded()
        {
            decimal value;
            if (!decimal.TryParse(NumericPad.Value, out value))
            {
                // An empty or unparsable entry counts as rounded, so it is not refused here.
                return true;
            }
            return Pos.State.Ordering.PaymentHelper.RoundValue(value, PosWindowsClient.ClientInterface.Settings.Options.Payment.Rounding) == value;
        }
    }
}
