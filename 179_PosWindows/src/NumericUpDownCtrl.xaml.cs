namespace Pos.Windows
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;

	using Syrator.Windows;
	using Extensions;

	public partial class NumericUpDownCtrl : UserControl
	{
		#region Dependency Properties

		/// <summary>
		/// The MaxValue dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxValueProperty =
							   DependencyProperty.Register(
							   "MaxValue",
							   typeof(int),
							   typeof(PanelNumPad),
							   new FrameworkPropertyMetadata(99, OnMaxValueChanged));

		/// <summary>
		/// Gets or sets the max value.
		/// </summary>
		public int MaxValue
		{
			get
			{
				// The property is registered with PanelNumPad as owner type, not this class; the
				// default is 99.
				return (int)GetValue(MaxValueProperty);
			}
			set
			{
				SetValue(MaxValueProperty, value);
			}
		}

		/// <summary>
		/// Called when [max value changed].
		/// </summary>
		/// <param name="d">The d.</param>
		/// <param name="e">The e.</param>
		private static void OnMaxValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		#endregion

		#region Private properties

		/// <summary>
		/// The panel button on which this Numeric pad is made of
		/// </summary>
		private PanelButton PanelButtonSource { get; set; }
		#endregion

		#region Public properties
		/// <summary>
		/// The value that is shown at this control
		/// </summary>
		public int Value
		{
			get
			{
				int result = 0;
				// Empty or non-numeric text reads as 0, since TryParse leaves the result at zero
				// on failure.
				int.TryParse(_text.Text, out result);
				return result;
			}

			set
			{
				_text.Text = value.ToString();
			}
		}

		/// <summary>
		/// The lable text for this control
		/// </summary>
		public string LabeText
		{
			get
			{
				return _labeText.Text;
			}
			set
			{
				_labeText.Text = value;
			}
		}
		#endregion
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="NumericUpDownCtrl" /> class.
		/// </summary>
		public NumericUpDownCtrl(PanelButton button)
		{
			PanelButtonSource = button;
			InitializeComponent();
			_labeText.FontFamily = new FontFamily(PanelButtonSource.Font.Name);
			_labeText.FontSize = PanelButtonSource.Font.Size;
			_labeText.Foreground = (SolidColorBrush)Utility.ConvertToBrush(PanelButtonSource.TextColor.ToColor());
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Handles the PreviewTextInput event of the TextBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="TextCompositionEventArgs" /> instance containing the event data.</param>
		private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Only typed input is filtered; pasted text is not checked, so Value may still read 0
			// from text that does not parse.
			bool success = AreAllValidNumericChars(e.Text);
			e.Handled = !success;
			base.OnPreviewTextInput(e);
		}

		/// <summary>
		/// Determines whether all characters of the specified string are numeric.
		/// </summary>
		/// <param name="str">The string.</param>
		/// <returns>True if all characters are numeric</returns>
		private bool AreAllValidNumericChars(string str)
		{
			foreach (char c in str)
			{
				// char.IsNumber also accepts non-ASCII digits and numeric symbols, which
				// int.TryParse may then reject.
				if (!char.IsNumber(c))
				{
					return false;
				}
			}

			return true;
		}
		#endregion

		private void OnUpButtonClick(object sender, RoutedEventArgs e)
		{
			int value = 0;
			// Text that does not parse blocks the increment, so a counter with invalid text stays
			// stuck until it is edited. The cap applies only here, not to typed text or the Value
			// setter.
			if (int.TryParse(_text.Text, out value) && value < MaxValue)
			{
				_text.Text = (++value).ToString();
			}
		}

		private void OnDownButtonClick(object sender, RoutedEventArgs e)
		{
			int value = 0;
			// The counter never goes below zero through the button, but a value set directly may
			// already be negative.
			if (int.TryParse(_text.Text, out value) && value > 0)
			{
				_text.Text = (--value).ToString();
			}
		}
	}
}
