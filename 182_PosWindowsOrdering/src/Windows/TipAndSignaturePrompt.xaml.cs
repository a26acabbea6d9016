/*
 * Shows a modal prompt with the order total, a set of tip choices and a signature ink canvas.
 * InitializeControls builds the choices from the options: up to three preset buttons whose Tag
 * holds the tip amount, then a custom button tagged -1 and a no-tip button tagged 0.
 * OptionBtnClick reads the Tag to update the total label and TipAmount, opening a numeric pad for
 * a custom tip. Done requires at least one stroke, renders the canvas to PNG bytes in TipSignature
 * and closes with a true result. Show returns that result, and the caller then reads TipAmount and
 * TipSignature.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Syrator.Windows;
using Microsoft.Extensions.Logging;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Utilities;

namespace Pos.Windows.Ordering.Windows
{
    /// <summary>
    ///  Interaction logic for TipAndSignaturePrompt.xaml
    /// </summary>
    [SuppressMessage("Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed")]
    [SuppressMessage("Documentation", "CA1649:DocumentationSummaryMustBeginWithCapitalLetter", Justification = "Reviewed")]
    [SuppressMessage("Documentation", "CA1649:DocumentationSummaryMustBeginWithCapitalLetter", Justification = "Reviewed")]
    [SuppressMessage("Usage", "CA1806:Do not ignore method results", Justification = "<Pending>")]
    public partial class TipAndSignaturePrompt : PosBaseWindow
    {
        /// <summary>
        /// _orderTotal is the amount displayed and added to the chosen tip, while _tippableTotal is
        /// only the base for percentage tips.
        /// </summary>
        private readonly decimal _orderTotal;
        private readonly TipAndSignatureOptions _options;
        private readonly decimal _tippableTotal;

        /// <summary>
        /// Tip amount
        /// </summary>
        public decimal TipAmount { get; private set; }

        /// <summary>
        /// Tip signature
        /// </summary>
        public byte[] TipSignature { get; private set; }

        private void BtnDone_OnClick(object sender, RoutedEventArgs e)
        {
            // Without any strokes the dialog stays open and shows a message, so an empty signature
            // cannot be confirmed.
            if (IcSignature.Strokes.Count > 0)
            {
                TipSignature = ConvertInkCanvasToByteArray();
                // Setting DialogResult closes a window opened with ShowDialog. This happens even
                // when the conversion above failed and left TipSignature null.
                DialogResult = true;
            }
            else
            {
                PosClientMessageBox.Show((PosBaseWindow)Owner, EditorCaptions.TipAndSigaturePromptNoSignatureErrorMsg);
            }
        }

        private void BtnClear_OnClick(object sender, RoutedEventArgs e)
        {
            // Once the strokes are cleared, Done refuses to close until something is drawn again.
            IcSignature.Strokes.Clear();
        }

        /// <summary>
        /// Converts signature to image in png format
        /// </summary>
        /// <returns></returns>
        private byte[] ConvertInkCanvasToByteArray()
        {
            try
            {
                // Get the size of canvas
                var size = new Rect(IcSignature.RenderSize);

                // Make a DrawingVisual to draw
                var visual = new DrawingVisual();
                using (var dc = visual.RenderOpen())
                {
                    // Painting a VisualBrush of the canvas over its own render size captures what
                    // is on screen, including the canvas background.
                    dc.DrawRectangle(new VisualBrush(IcSignature), null, size);
                }

                // At 96 dpi one device-independent unit equals one pixel, and the casts truncate;
                // for example, a 400.7 by 150.2 canvas becomes a 400 by 150 bitmap.
                var bmp = new RenderTargetBitmap((int)size.Width,
                                                 (int)size.Height,
                                                 96,
                                                 96,
                                                 PixelFormats.Default);
                bmp.Render(visual);

                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bmp));

                using (var memoryStream = new MemoryStream())
                {
                    encoder.Save(memoryStream);
                    
                    return memoryStream.ToArray();
                }
            }
            catch (System.Exception ex)
            {
                // Any rendering or encoding exception is logged, and the method returns null
                // instead of image bytes.
                Logger.LogWarning(ex, "Cannot convert signature to byte array.");
                return null;
            }
        }

        private void InitializeControls()
        {
            LblTotal.Content = _orderTotal.ToString("C");

            List<ButtonChoice> includedTipButtons = [];
           
            // A preset amount of zero or less hides that button. For a percent tip with a tippable
            // total of 40.00 and an amount of 15, Tag becomes 6.00, the label is "15%" and the
            // additional text shows 6.00 as currency. For a fixed tip of 2.5, Tag is 2.5 and the
            // label is 2.5 in currency format.
            if (_options.TipAmount1 > 0)
            {
                var choice =
                    new ButtonChoice
                        {
                            Tag =
                                _options.TipType == TipType.Percent
                                    ? _tippableTotal * _options.TipAmount1 / 100
                                    : _options.TipAmount1,
                            Label = _options.TipType == TipType.Percent
                                        ? _options.TipAmount1.ToString("0.##") + '%'
                                        : _options.TipAmount1.ToString("C")
                        };

                if (_options.TipType == TipType.Percent)
                {
                    choice.AdditionalText = (_tippableTotal * _options.TipAmount1 / 100).ToString("C");
                }
                
                includedTipButtons.Add(choice);
            }
            // Same construction as the first preset, using the second configured amount.
            if (_options.TipAmount2 > 0)
            {
                ButtonChoice choice =
                    new ButtonChoice
                        {
                            Tag =
                                _options.TipType == TipType.Percent
                                    ? _tippableTotal * _options.TipAmount2 / 100
                                    : _options.TipAmount2,
                            Label = _options.TipType == TipType.Percent
                                        ? _options.TipAmount2.ToString("0.##") + '%'
                                        : _options.TipAmount2.ToString("C")
                        };
                if (_options.TipType == TipType.Percent)
                {
                    choice.AdditionalText = (_tippableTotal * _options.TipAmount2 / 100).ToString("C");
                }
                includedTipButtons.Add(choice);

            }
            // Same construction again, for the third configured amount.
            if (_options.TipAmount3 > 0)
            {
                var choice =
                    new ButtonChoice
                        {
                            Tag =
                                _options.TipType == TipType.Percent
                                    ? _tippableTotal * _options.TipAmount3 / 100
                                    : _options.TipAmount3,
                            Label = _options.TipType == TipType.Percent
                                        ? _options.TipAmount3.ToString("0.##") + '%'
                                        : _options.TipAmount3.ToString("C")
                        };
                if (_options.TipType == TipType.Percent)
                {
                    choice.AdditionalText = (_tippableTotal * _options.TipAmount3 / 100).ToString("C");
                }
                includedTipButtons.Add(choice);
            }

            // OptionBtnClick unboxes Tag with a decimal cast, so these sentinels must be decimal
            // literals; a boxed int would throw InvalidCastException. -1 selects the custom tip
            // and 0 selects no tip.
            var customTip = new ButtonChoice { Tag = -1m, Label = EditorCaptions.TipAndSigaturePromptBtnCustomTip };
            includedTipButtons.Add(customTip);

            var noTip = new ButtonChoice { Tag = 0m, Label = EditorCaptions.TipAndSigaturePromptBtnNoTip };
            includedTipButtons.Add(noTip);

            // The buttons appear in the order they were added: the presets, then custom, then no
            // tip.
            CollectionViewSource itemCollectionViewSource = new CollectionViewSource()
                 {Source = includedTipButtons};
        
            IcTipOptions.ItemsSource = itemCollectionViewSource.View;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="orderTotal">Current order total</param>
        /// <param name="options">Tip related values</param>
        /// <param name="owner">Owner (needed for good UI control/backdrop modality)</param>
        public TipAndSignaturePrompt(decimal orderTotal, decimal tipppableTotal, TipAndSignatureOptions options, PosBaseWindow owner = null)
        {
            // The fields must be set before InitializeControls reads them, and InitializeComponent
            // must run first because it creates LblTotal and IcTipOptions.
            _options = options;
            _orderTotal = orderTotal;
            _tippableTotal = tipppableTotal;
            InitializeComponent();

            InitializeControls();

            // Falls back to the active PosBaseWindow; Owner can still be null, in which case the
            // sizing steps are skipped.
            Owner = owner ?? WindowHelper.ActiveWindow<PosBaseWindow>();

            if (Owner != null)
            {
                // Matching the owner's size and window state lets the prompt cover the owner as a
                // backdrop.
                Width = Owner.Width;
                Height = Owner.Height;
                WindowState = Owner.WindowState;
            }
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        private void TipAndSignaturePrompt_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (Owner != null)
            {
                // After layout, the prompt border is clamped so it is never taller or wider than
                // the owner.
                if (Owner.Height < BorderTipPrompt.ActualHeight)
                {
                    BorderTipPrompt.Height = Owner.Height;
                }

                if (Owner.Width < BorderTipPrompt.ActualWidth)
                {
                    BorderTipPrompt.Width = Owner.Width;
                }
            }
        }

        /// <summary>
        /// Shows dialog box
        /// </summary>
        /// <returns></returns>
        public bool Show()
        {
            ShowDialog(); // result is ignored
            // DialogResult stays null when the window is closed without Done, which this method
            // reports as false.
            return DialogResult ?? false;
        }

        /// <summary>
        /// Tip option button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OptionBtnClick(object sender, RoutedEventArgs e)
        {
            var tipOptionBtn = (RadioButton)sender;
             
            // Tag decides the action: 0 clears the tip, a positive value is a preset amount, and a
            // negative value opens the custom tip pad.
            if ((decimal)tipOptionBtn.Tag == 0) //No tip
            {
                UpdateTotalValue(0);
            }
            else if ((decimal)tipOptionBtn.Tag > 0)
            {
                UpdateTotalValue((decimal)tipOptionBtn.Tag);
            }
            else // Custom Tip (value < 0)
            {
                NumericPadModal numericPadModal =
                    new NumericPadModal
                        {
                            Title = EditorCaptions.TipAndSigaturePromptBtnCustomTip,
                            InheritOwnerSize = false,
                            Owner = Owner
                        };

                // The pad starts empty and accepts up to 2 decimal places and 15 digits.
                numericPadModal.NumericPad.Value = string.Empty;
                numericPadModal.NumericPad.DecimalPrecision = 2;
                numericPadModal.NumericPad.MaxDigits = 15;

                if (numericPadModal.Show())
                {
                    // Failed parsing yields 0, so a cancelled, unparsable or zero entry leaves
                    // TipAmount and the label at their previous values.
                    decimal.TryParse(numericPadModal.NumericPad.Value, out var value);

                    if (value > 0)
                    {
                        UpdateTotalValue(value);
                    }
                }
            }
        }

        private void UpdateTotalValue(decimal tip)
        {
            // With an order total of 40.00 and a tip of 6.00, the label shows 46.00, then 6.00
            // after a plus sign, followed by the tip caption, both amounts formatted as currency
            // in the current culture.
            LblTotal.Content = string.Format("{0:C} (+{1:C} {2})",
                                             _orderTotal + tip,
                                             tip,
                                             EditorCaptions.TipAndSigaturePromptLblTip);
            TipAmount = tip;
        }
    }
}
