/*
 * Runs a borderless, always-on-top keypad screen that takes a payment step by step or takes one
 * numeric lookup value, and stores what is entered in a TransactionDeviceDataApp that callers read
 * through GetData, IsCancelTransaction and isStoreAndForwardChecked. Each constructor picks a
 * mode: a self-closing "Processing..." screen, an amount or payment-method screen chosen by
 * transaction type, or a lookup screen built from a user-input request. The current step is held
 * only as the text of labelHeading, and the OK handler switches on that text to store input and
 * set the next heading, so every heading string must match exactly across methods. The amount box,
 * the message box and the tip list sit in the same spot, and only visibility decides which one
 * shows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IxriNor.Constant;
using IxriNor.PaymentDeviceApp.Constant;
using IxriNor.Request;

namespace IxriNor.PaymentDeviceApp
{
	public class BraraVoDeviceApp : Form
	{
		/// <summary>
		/// Set only when X is pressed on a payment screen that has no lookup and no visible message
		/// box.
		/// </summary>
		private bool cancelTransaction;
		/// <summary>
		/// Filled in across several steps and read by the caller after the form closes; the tip and
		/// total fields stay unset unless a tip step runs.
		/// </summary>
		private TransactionDeviceDataApp transactionDeviceData;
		private List<GiftCardDetail> giftCardList;
		private GiftCardDetail giftCard;
		private string message;
		public Timer timer;
		private Tip tip;
		/// <summary>
		/// Inclusive length bounds that a lookup entry must meet before it is accepted.
		/// </summary>
		private int minInputLimitLookUp;
		private int maxInputLimitLookUp;
		/// <summary>
		/// Null means the payment flow; any non-null value sends both OK and X to lookup handling
		/// before anything else.
		/// </summary>
		private int? lookupType = null;

		private System.ComponentModel.IContainer components = null;
		private Panel panel1;
		private Label labelHeading;
		private Panel panel2;
		private Button btn_val1;
		private Button btn_ok;
		private Button btn_escape;
		private Button btn_cancel;
		private Button btn_decimal;
		private Button btn_val0;
		private Button btn_valF;
		private Button btn_val9;
		private Button btn_val8;
		private Button btn_val7;
		private Button btn_val6;
		private Button btn_val5;
		private Button btn_val4;
		private Button btn_val3;
		private Button btn_val2;
		private RichTextBox textBox_userInput;
		private ListBox suggestedTipList;
		private RichTextBox textBox_amountInput;
		private CustomCheckbox storeAndForward;

		/// <summary>
		/// The "Processing..." screen. Only this constructor creates the timer and sets this
		/// message, so only it triggers the self-closing logic in BraraVoDeviceApp_Load.
		/// </summary>
		public BraraVoDeviceApp()
		{
			this.InitializeComponent();
			this.FormBorderStyle = FormBorderStyle.None;
			this.TopMost = true;
			this.CenterToParent();

			this.timer = new Timer();
			labelHeading.Visible = false;
			suggestedTipList.Visible = false;
			textBox_userInput.Visible = false;
			this.message = "Processing...";
			this.AmountConfirmation(this.message);
			this.Paint += GradientForm_Paint;
		}

		/// <summary>
		/// Types "01" and "04" start at Amount Confirmation and prepare tip suggestions from
		/// orderAmount; any other type goes straight to Choose Method, and "12" leaves out the
		/// total line. Only this constructor creates tip and giftCardList, which the tip steps and
		/// the card-number step read.
		/// </summary>
		public BraraVoDeviceApp(string orderAmount, string transactionType)
		{
			this.InitializeComponent();
			this.FormBorderStyle = FormBorderStyle.None;
			this.TopMost = true;
			this.CenterToParent();
			this.Paint += GradientForm_Paint;
			tip = new Tip();
			transactionDeviceData = new TransactionDeviceDataApp();
			giftCard = new GiftCardDetail();
			giftCardList = giftCard.GetGiftCardDetail();
			suggestedTipList.Visible = false;
			if (transactionType.Equals("01") || transactionType.Equals("04"))
			{
				labelHeading.Text = "Amount Confirmation";
				textBox_amountInput.Text = "$" + orderAmount;
				textBox_userInput.Visible = false;
				tip.CalculateTipPercentage(orderAmount);
				AddSuggestedTips();
			}
			else
			{
				string totalLine = (transactionType.Equals("12") ? "" : "Total: $" + orderAmount);
				labelHeading.Text = "Choose Method";
				message =
					"\r\n" +
					" Please Tap, Insert or Swipe" +
					"\r\n" +
					"           " + totalLine;
				AmountConfirmation(message);
			}
		}

		/// <summary>
		/// Only request Type 3 sets lookupType; any other type leaves it null, so the buttons
		/// follow the payment steps.
		/// </summary>
		public BraraVoDeviceApp(BraraVoGetUserInputRequest getUserInputRequestDeserialize)
		{
			this.InitializeComponent();
			this.FormBorderStyle = FormBorderStyle.None;
			this.TopMost = true;
			this.CenterToParent();
			this.Paint += GradientForm_Paint;
			suggestedTipList.Visible = false;
			labelHeading.Visible = true;
			textBox_userInput.Visible = true;
			storeAndForward.Visible = false;
			transactionDeviceData = new TransactionDeviceDataApp();
			minInputLimitLookUp = getUserInputRequestDeserialize.MinInputLimit;
			maxInputLimitLookUp = getUserInputRequestDeserialize.MaxInputLimit;
			if (getUserInputRequestDeserialize.Type == 3)
			{
				lookupType = 3;
				labelHeading.Text = getUserInputRequestDeserialize.MessageLine1;
			}
		}

		/// <summary>
		/// Handles the on-screen keys, which only ever change the amount box. "." is added once,
		/// and digits stop after two decimals, so "12.34" plus "5" stays "12.34"; "&lt;" removes
		/// the last character if there is one.
		/// </summary>
		private void PadKeys_Click(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			switch (button.Text)
			{
				case "CLOSE":
					Close();
					break;
				case "<":
					{
						string inputText = textBox_amountInput.Text;
						if (inputText.Length > 0)
						{
							inputText = inputText.Substring(0, inputText.Length - 1);
						}
						textBox_amountInput.Text = inputText;
						break;
					}
				case ".":
					if (!textBox_amountInput.Text.Contains("."))
					{
						textBox_amountInput.Text += button.Text;
						break;
					}
					break;
				default:
					if (!textBox_amountInput.Text.Contains("."))
					{
						textBox_amountInput.Text += button.Text;
						break;
					}
					else
					{
						if (textBox_amountInput.Text.Split('.')[1].Length >= 2)
						{
							break;
						}
						textBox_amountInput.Text += button.Text;
						break;
					}
			}
		}

		/// <summary>
		/// Filters keys typed on a physical keyboard into the amount box. Other characters are
		/// blocked, except that one "$" may be typed at the start when none is present; a second
		/// dot is blocked, and so is any other key once two characters follow the dot.
		/// </summary>
		protected void PadKeys_Pressed(object sender, KeyPressEventArgs e)
		{
			if (!char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != 8)
			{
				e.Handled = (e.KeyChar != '$') || (textBox_amountInput.SelectionStart != 0) || textBox_amountInput.Text.Contains("$");
				return;
			}
			if (e.KeyChar == '.')
			{
				if (textBox_amountInput.Text.Contains("."))
				{
					e.Handled = true;
					return;
				}
			}
			else if (textBox_amountInput.Text.Contains("."))
			{
				string[] strArrays = textBox_amountInput.Text.Split('.');
				if (strArrays.Length > 1 && strArrays[1].Length >= 2)
				{
					e.Handled = true;
					return;
				}
			}
		}

		public bool IsCancelTransaction
		{
			get
			{
				return this.cancelTransaction;
			}
		}

		public bool isStoreAndForwardChecked
		{
			get
			{
				return storeAndForward.Checked;
			}
		}

		public TransactionDeviceDataApp GetData
		{
			get
			{
				return transactionDeviceData;
			}
		}

		/// <summary>
		/// The F key only works on Amount Confirmation; it saves the amount without its "$" and
		/// then shows the tip list.
		/// </summary>
		private void AddTip_Click(object sender, EventArgs e)
		{
			if (labelHeading.Text == "Amount Confirmation")
			{
				transactionDeviceData.TransactionAmountProperty = textBox_amountInput.Text.TrimStart('$');
				labelHeading.Text = "Choose Tip";
				textBox_amountInput.Visible = false;
				textBox_amountInput.Text = string.Empty;
				suggestedTipList.Visible = true;
			}
		}

		/// <summary>
		/// With a lookup, X returns "02" and closes. On the message screen it switches to typing a
		/// card number. Otherwise it cancels and keeps the current amount text.
		/// </summary>
		private void CloseScreen_Click(object sender, EventArgs e)
		{
			if (lookupType.HasValue)
			{
				transactionDeviceData.LookUpButtonSelection = "02";
				Close();
			}
			else if (textBox_userInput.Visible)
			{
				labelHeading.Text = "Enter Card Number";
				textBox_amountInput.ReadOnly = false;
				textBox_userInput.Visible = false;
				textBox_amountInput.Visible = true;
				textBox_amountInput.Focus();
			}
			else
			{
				cancelTransaction = true;
				transactionDeviceData.TransactionAmountProperty = textBox_amountInput.Text;
				Close();
			}
		}

		private void ProcessTransaction_Click(object sender, EventArgs e)
		{
			// case for lookup
			if (lookupType.HasValue)
			{
				switch (lookupType)
				{
					case 3:
						string lookUpInput = textBox_amountInput.Text.ToString();
						//code for min input limit and max input limit
						if (lookUpInput.Length >= minInputLimitLookUp && lookUpInput.Length <= maxInputLimitLookUp && lookUpInput.All(char.IsDigit))
						{
							transactionDeviceData.LookUpInput = lookUpInput;
							transactionDeviceData.LookUpButtonSelection = "01";
							Close();
							break;
						}
						else
						{
							lookUpInput = string.Empty;
							textBox_amountInput.Text = lookUpInput;
							return;
						}
				}
			}

			// Index 3 is "Custom", following the item order in AddSuggestedTips; indexes 0 to 2
			// add the matching precomputed tip.
			if (suggestedTipList.Visible)
			{
				if (suggestedTipList.SelectedIndex < 0)
				{
					return;
				}
				if (suggestedTipList.SelectedIndex == 3)
				{
					labelHeading.Text = "Enter Tip Amount";
					textBox_amountInput.Visible = true;
					textBox_amountInput.ReadOnly = false;
					textBox_amountInput.Focus();
				}
				else
				{
					int selectedIndex = suggestedTipList.SelectedIndex;
					// AddTip_Click has just set this amount, since it is the only path that shows
					// the list.
					decimal amount = decimal.Parse(transactionDeviceData.TransactionAmountProperty);
					// Zero with two decimal places.
					decimal d = new decimal(0, 0, 0, false, 2);
					switch (selectedIndex)
					{
						case 0:
							d = amount + tip.FivePercent;
							transactionDeviceData.TipProperty = tip.FivePercent.ToString("0.00");
							break;
						case 1:
							// For example, an amount of 20.00 with a TenPercent of 2.00 stores a
							// tip of "2.00" and a total of "22.00".
							d = amount + tip.TenPercent;
							transactionDeviceData.TipProperty = tip.TenPercent.ToString("0.00");
							break;
						case 2:
							d = amount + tip.FifteenPercent;
							transactionDeviceData.TipProperty = tip.FifteenPercent.ToString("0.00");
							break;
					}

					transactionDeviceData.TotalAmountProperty = d.ToString("0.00");
					labelHeading.Text = "Choose Method";
					this.message =
						"\r\n" +
						" Please Tap, Insert or Swipe" +
						"\r\n" +
						"           Total: $" + transactionDeviceData?.TotalAmountProperty;
					this.AmountConfirmation(this.message);
				}
				// The list is hidden in both branches, so after "Custom" the next OK goes to the
				// "Enter Tip Amount" case.
				suggestedTipList.Visible = false;
			}
			else
			{
				// Runs before the switch, so each heading leaves the amount box editable and
				// focused.
				this.textBox_amountInput.ReadOnly = false;
				this.textBox_amountInput.Focus();
				string enteredAmount;
				string heading = this.labelHeading.Text;
				switch (heading)
				{
					case "Choose Tip":
						labelHeading.Text = "Enter Card Number";
						textBox_userInput.Visible = true;
						break;
					// The heading stays as it is, so OK only redraws the message; X is what moves
					// on to card entry.
					case "Choose Method":
						textBox_amountInput.Visible = false;
						textBox_userInput.Visible = true;
						break;
					case "Amount Confirmation":
						{
							decimal val;
							// The "$" prefix put there by the constructor is trimmed before
							// parsing, if it is still present.
							if (decimal.TryParse(this.textBox_amountInput.Text.TrimStart('$'), out val))
							{
								enteredAmount = val.ToString("0.00");
							}
							else
							{
								enteredAmount = this.textBox_amountInput.Text;
							}
							transactionDeviceData.TransactionAmountProperty = enteredAmount;
							this.message =
								"\r\n" +
								" Please Tap, Insert or Swipe" +
								"\r\n" +
								"           Total: $" + transactionDeviceData?.TransactionAmountProperty;
							this.labelHeading.Text = "Choose Method";
							this.AmountConfirmation(this.message);
							this.textBox_amountInput.Text = string.Empty;
							break;
						}
					case "Enter Tip Amount":
						{
							decimal val;
							// Text that does not parse returns at once, leaving the heading and
							// the input unchanged so the user can try again.
							if (decimal.TryParse(textBox_amountInput.Text, out val))
							{
								enteredAmount = val.ToString("0.00");
							}
							else
							{
								enteredAmount = textBox_amountInput.Text;
								return;
							}
							transactionDeviceData.TipProperty = enteredAmount;
							labelHeading.Text = "Choose Method";
							textBox_amountInput.Text = string.Empty;
							this.message =
								"\r\n" +
								" Please Tap, Insert or Swipe" +
								"\r\n" +
								"           Total: $" + string.Format("{0}", decimal.Parse(transactionDeviceData?.TransactionAmountProperty) + decimal.Parse(transactionDeviceData.TipProperty));
							this.AmountConfirmation(this.message);
							break;
						}
					case "Enter Card Number":
						{
							if (!string.IsNullOrEmpty(transactionDeviceData.TipProperty))
							{
								// The total uses decimal's default format here, not "0.00".
								decimal amount = decimal.Parse(transactionDeviceData.TipProperty) + decimal.Parse(transactionDeviceData.TransactionAmountProperty);
								transactionDeviceData.TotalAmountProperty = amount.ToString();
							}
							transactionDeviceData.CardNumberProperty = textBox_amountInput.Text;

							// A gift card closes the form at once, skipping the expiry date and
							// security code steps.
							if (CheckGiftCardNumber(transactionDeviceData.CardNumberProperty))
							{
								Close();
							}
							else
							{
								textBox_amountInput.Text = string.Empty;
								labelHeading.Text = "Card Expiration Date";
							}
							break;
						}
					case "Card Expiration Date":
						transactionDeviceData.ExpiryDateProperty = textBox_amountInput.Text;
						textBox_amountInput.Text = string.Empty;
						labelHeading.Text = "Enter Security Code";
						break;
					case "Enter Security Code":
						transactionDeviceData.SecurityCodeProperty = textBox_amountInput.Text;
						Close();
						break;
				}
			}
		}

		/// <summary>
		/// Matches a card in the gift card list exactly, or any 19-digit number that starts with
		/// "60".
		/// </summary>
		private bool CheckGiftCardNumber(string cardNumber)
		{
			return giftCardList.Any(item => item.CardNumber == cardNumber) 
				|| Regex.IsMatch(cardNumber, "^60\\d{17}$");
		}

		/// <summary>
		/// Shows a read-only message in place of the amount box; the heading is left to the caller.
		/// </summary>
		private void AmountConfirmation(string message)
		{
			this.textBox_amountInput.Visible = false;
			this.textBox_userInput.Text = message;
			this.textBox_userInput.Visible = true;
		}

		/// <summary>
		/// Fills the whole client area with a vertical gradient from light gray at the top to dark
		/// gray at the bottom.
		/// </summary>
		private void GradientForm_Paint(object sender, PaintEventArgs e)
		{
			System.Drawing.Rectangle clientRectangle = this.ClientRectangle;
			System.Drawing.Color white = ColorTranslator.FromHtml("#CFCFCF");
			System.Drawing.Color darkgray = ColorTranslator.FromHtml("#545454");

			LinearGradientBrush brush = new LinearGradientBrush(
													 clientRectangle,
													 white, darkgray,
													 LinearGradientMode.Vertical);
			e.Graphics.FillRectangle(brush, clientRectangle);
		}

		/// <summary>
		/// The check on the message limits this to the "Processing..." screen, which then closes
		/// about one second after loading.
		/// </summary>
		private void BraraVoDeviceApp_Load(object sender, EventArgs e)
		{
			if (this.timer != null && this.message == "Processing...")
			{
				this.timer.Interval = 1000;
				this.timer.Tick += new EventHandler(this.Exit);
				this.timer.Start();
			}
		}

		/// <summary>
		/// Ends the whole application, not just this form.
		/// </summary>
		public void Exit(object sender, EventArgs e)
		{
			Close();
			Application.Exit();
		}

		/// <summary>
		/// The item order fixes the index mapping that ProcessTransaction_Click uses, with "Custom"
		/// last at index 3.
		/// </summary>
		public void AddSuggestedTips()
		{
			suggestedTipList.Items.Clear();
			suggestedTipList.Items.Add("5%($" + tip.FivePercent.ToString("0.00") + ")");
			suggestedTipList.Items.Add("10%($" + tip.TenPercent.ToString("0.00") + ")");
			suggestedTipList.Items.Add("15%($" + tip.FifteenPercent.ToString("0.00") + ")");
			suggestedTipList.Items.Add("Custom");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Digit, "." and "&lt;" keys go to PadKeys_Click, F goes to AddTip_Click, X goes to
		/// CloseScreen_Click and "o" goes to ProcessTransaction_Click. Typed keys reach the amount
		/// box through PadKeys_Pressed.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.suggestedTipList = new System.Windows.Forms.ListBox();
			this.textBox_amountInput = new System.Windows.Forms.RichTextBox();
			this.textBox_userInput = new System.Windows.Forms.RichTextBox();
			this.labelHeading = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.btn_ok = new System.Windows.Forms.Button();
			this.btn_escape = new System.Windows.Forms.Button();
			this.btn_cancel = new System.Windows.Forms.Button();
			this.btn_decimal = new System.Windows.Forms.Button();
			this.btn_val0 = new System.Windows.Forms.Button();
			this.btn_valF = new System.Windows.Forms.Button();
			this.btn_val9 = new System.Windows.Forms.Button();
			this.btn_val8 = new System.Windows.Forms.Button();
			this.btn_val7 = new System.Windows.Forms.Button();
			this.btn_val6 = new System.Windows.Forms.Button();
			this.btn_val5 = new System.Windows.Forms.Button();
			this.btn_val4 = new System.Windows.Forms.Button();
			this.btn_val3 = new System.Windows.Forms.Button();
			this.btn_val2 = new System.Windows.Forms.Button();
			this.btn_val1 = new System.Windows.Forms.Button();
			this.storeAndForward = new CustomCheckbox();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Transparent;
			this.panel1.Controls.Add(this.suggestedTipList);
			this.panel1.Controls.Add(this.textBox_amountInput);
			this.panel1.Controls.Add(this.textBox_userInput);
			this.panel1.Controls.Add(this.labelHeading);
			this.panel1.Location = new System.Drawing.Point(112, 14);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(381, 198);
			this.panel1.TabIndex = 0;
			// 
			// suggestedTipList
			// 
			this.suggestedTipList.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.suggestedTipList.FormattingEnabled = true;
			this.suggestedTipList.ItemHeight = 25;
			this.suggestedTipList.Location = new System.Drawing.Point(16, 53);
			this.suggestedTipList.Name = "suggestedTipList";
			this.suggestedTipList.Size = new System.Drawing.Size(351, 129);
			this.suggestedTipList.TabIndex = 8;
			// 
			// textBox_amountInput
			// 
			this.textBox_amountInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 16.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox_amountInput.Location = new System.Drawing.Point(16, 53);
			this.textBox_amountInput.Name = "textBox_amountInput";
			this.textBox_amountInput.ShortcutsEnabled = false;
			this.textBox_amountInput.Size = new System.Drawing.Size(351, 133);
			this.textBox_amountInput.TabIndex = 8;
			this.textBox_amountInput.Text = "";
			this.textBox_amountInput.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PadKeys_Pressed);
			// 
			// textBox_userInput
			// 
			this.textBox_userInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox_userInput.Location = new System.Drawing.Point(16, 53);
			this.textBox_userInput.Name = "textBox_userInput";
			this.textBox_userInput.ReadOnly = true;
			this.textBox_userInput.Size = new System.Drawing.Size(351, 133);
			this.textBox_userInput.TabIndex = 7;
			this.textBox_userInput.Text = "";
			// 
			// labelHeading
			// 
			this.labelHeading.AutoSize = true;
			this.labelHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelHeading.Location = new System.Drawing.Point(13, 14);
			this.labelHeading.Name = "labelHeading";
			this.labelHeading.Size = new System.Drawing.Size(138, 25);
			this.labelHeading.TabIndex = 0;
			this.labelHeading.Text = "labelHeading";
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.Transparent;
			this.panel2.Controls.Add(this.btn_ok);
			this.panel2.Controls.Add(this.btn_escape);
			this.panel2.Controls.Add(this.btn_cancel);
			this.panel2.Controls.Add(this.btn_decimal);
			this.panel2.Controls.Add(this.btn_val0);
			this.panel2.Controls.Add(this.btn_valF);
			this.panel2.Controls.Add(this.btn_val9);
			this.panel2.Controls.Add(this.btn_val8);
			this.panel2.Controls.Add(this.btn_val7);
			this.panel2.Controls.Add(this.btn_val6);
			this.panel2.Controls.Add(this.btn_val5);
			this.panel2.Controls.Add(this.btn_val4);
			this.panel2.Controls.Add(this.btn_val3);
			this.panel2.Controls.Add(this.btn_val2);
			this.panel2.Controls.Add(this.btn_val1);
			this.panel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panel2.Location = new System.Drawing.Point(112, 218);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(381, 369);
			this.panel2.TabIndex = 1;
			// 
			// btn_ok
			// 
			this.btn_ok.BackColor = System.Drawing.Color.Green;
			this.btn_ok.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_ok.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_ok.ForeColor = System.Drawing.Color.Black;
			this.btn_ok.Location = new System.Drawing.Point(257, 291);
			this.btn_ok.Name = "btn_ok";
			this.btn_ok.Size = new System.Drawing.Size(110, 60);
			this.btn_ok.TabIndex = 17;
			this.btn_ok.Text = "o";
			this.btn_ok.UseVisualStyleBackColor = false;
			this.btn_ok.Click += new System.EventHandler(this.ProcessTransaction_Click);
			// 
			// btn_escape
			// 
			this.btn_escape.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.btn_escape.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_escape.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_escape.ForeColor = System.Drawing.Color.Black;
			this.btn_escape.Location = new System.Drawing.Point(141, 291);
			this.btn_escape.Name = "btn_escape";
			this.btn_escape.Size = new System.Drawing.Size(110, 60);
			this.btn_escape.TabIndex = 16;
			this.btn_escape.Text = "<";
			this.btn_escape.UseVisualStyleBackColor = false;
			this.btn_escape.Click += new System.EventHandler(this.PadKeys_Click);
			// 
			// btn_cancel
			// 
			this.btn_cancel.BackColor = System.Drawing.Color.Red;
			this.btn_cancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_cancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_cancel.ForeColor = System.Drawing.Color.Black;
			this.btn_cancel.Location = new System.Drawing.Point(16, 291);
			this.btn_cancel.Name = "btn_cancel";
			this.btn_cancel.Size = new System.Drawing.Size(119, 60);
			this.btn_cancel.TabIndex = 15;
			this.btn_cancel.Text = "X";
			this.btn_cancel.UseVisualStyleBackColor = false;
			this.btn_cancel.Click += new System.EventHandler(this.CloseScreen_Click);
			// 
			// btn_decimal
			// 
			this.btn_decimal.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.btn_decimal.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_decimal.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_decimal.Location = new System.Drawing.Point(257, 227);
			this.btn_decimal.Name = "btn_decimal";
			this.btn_decimal.Size = new System.Drawing.Size(110, 58);
			this.btn_decimal.TabIndex = 14;
			this.btn_decimal.Text = ".";
			this.btn_decimal.UseVisualStyleBackColor = false;
			this.btn_decimal.Click += new System.EventHandler(this.PadKeys_Click);
			// 
			// btn_val0
			// 
			this.btn_val0.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.btn_val0.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_val0.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_val0.Location = new System.Drawing.Point(141, 227);
			this.btn_val0.Name = "btn_val0";
			this.btn_val0.Size = new System.Drawing.Size(110, 58);
			this.btn_val0.TabIndex = 13;
			this.btn_val0.Text = "0";
			this.btn_val0.UseVisualStyleBackColor = false;
			this.btn_val0.Click += new System.EventHandler(this.PadKeys_Click);
			// 
			// btn_valF
			// 
			this.btn_valF.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.btn_valF.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_valF.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_valF.Location = new System.Drawing.Point(16, 227);
			this.btn_valF.Name = "btn_valF";
			this.btn_valF.Size = new System.Drawing.Size(119, 58);
			this.btn_valF.TabIndex = 12;
			this.btn_valF.Text = "F";
			this.btn_valF.UseVisualStyleBackColor = false;
			this.btn_valF.Click += new System.EventHandler(this.AddTip_Click);
			// 
			// btn_val9
			// 
			this.btn_val9.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.btn_val9.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_val9.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_val9.Location = new System.Drawing.Point(257, 160);
			this.btn_val9.Name = "btn_val9";
			this.btn_val9.Size = new System.Drawing.Size(110, 61);
			this.btn_val9.TabIndex = 11;
			this.btn_val9.Text = "9";
			this.btn_val9.UseVisualStyleBackColor = false;
			this.btn_val9.Click += new System.EventHandler(this.PadKeys_Click);
			// 
			// btn_val8
			// 
			this.btn_val8.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.btn_val8.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_val8.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_val8.Location = new System.Drawing.Point(141, 160);
			this.btn_val8.Name = "btn_val8";
			this.btn_val8.Size = new System.Drawing.Size(110, 61);
			this.btn_val8.TabIndex = 10;
			this.btn_val8.Text = "8";
			this.btn_val8.UseVisualStyleBackColor = false;
			this.btn_val8.Click += new System.EventHandler(this.PadKeys_Click);
			// 
			// btn_val7
			// 
			this.btn_val7.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.btn_val7.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_val7.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_val7.Location = new System.Drawing.Point(16, 160);
			this.btn_val7.Name = "btn_val7";
			this.btn_val7.Size = new System.Drawing.Size(119, 61);
			this.btn_val7.TabIndex = 9;
			this.btn_val7.Text = "7";
			this.btn_val7.UseVisualStyleBackColor = false;
			this.btn_val7.Click += new System.EventHandler(this.PadKeys_Click);
			// 
			// btn_val6
			// 
			this.btn_val6.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.btn_val6.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_val6.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_val6.Location = new System.Drawing.Point(257, 87);
			this.btn_val6.Name = "btn_val6";
			this.btn_val6.Size = new System.Drawing.Size(110, 67);
			this.btn_val6.TabIndex = 8;
			this.btn_val6.Text = "6";
			this.btn_val6.UseVisualStyleBackColor = false;
			this.btn_val6.Click += new System.EventHandler(this.PadKeys_Click);
			// 
			// btn_val5
			// 
			this.btn_val5.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.btn_val5.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_val5.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_val5.Location = new System.Drawing.Point(141, 87);
			this.btn_val5.Name = "btn_val5";
			this.btn_val5.Size = new System.Drawing.Size(110, 67);
			this.btn_val5.TabIndex = 7;
			this.btn_val5.Text = "5";
			this.btn_val5.UseVisualStyleBackColor = false;
			this.btn_val5.Click += new System.EventHandler(this.PadKeys_Click);
			// 
			// btn_val4
			// 
			this.btn_val4.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.btn_val4.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_val4.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_val4.Location = new System.Drawing.Point(16, 87);
			this.btn_val4.Name = "btn_val4";
			this.btn_val4.Size = new System.Drawing.Size(119, 67);
			this.btn_val4.TabIndex = 6;
			this.btn_val4.Text = "4";
			this.btn_val4.UseVisualStyleBackColor = false;
			this.btn_val4.Click += new System.EventHandler(this.PadKeys_Click);
			// 
			// btn_val3
			// 
			this.btn_val3.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.btn_val3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_val3.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_val3.Location = new System.Drawing.Point(257, 17);
			this.btn_val3.Name = "btn_val3";
			this.btn_val3.Size = new System.Drawing.Size(110, 64);
			this.btn_val3.TabIndex = 5;
			this.btn_val3.Text = "3";
			this.btn_val3.UseVisualStyleBackColor = false;
			this.btn_val3.Click += new System.EventHandler(this.PadKeys_Click);
			// 
			// btn_val2
			// 
			this.btn_val2.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.btn_val2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_val2.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_val2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btn_val2.Location = new System.Drawing.Point(141, 17);
			this.btn_val2.Name = "btn_val2";
			this.btn_val2.Size = new System.Drawing.Size(110, 64);
			this.btn_val2.TabIndex = 4;
			this.btn_val2.Text = "2";
			this.btn_val2.UseVisualStyleBackColor = false;
			this.btn_val2.Click += new System.EventHandler(this.PadKeys_Click);
			// 
			// btn_val1
			// 
			this.btn_val1.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.btn_val1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btn_val1.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btn_val1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btn_val1.Location = new System.Drawing.Point(16, 17);
			this.btn_val1.Name = "btn_val1";
			this.btn_val1.Size = new System.Drawing.Size(119, 64);
			this.btn_val1.TabIndex = 3;
			this.btn_val1.Text = "1";
			this.btn_val1.UseVisualStyleBackColor = false;
			this.btn_val1.Click += new System.EventHandler(this.PadKeys_Click);
			// 
			// storeAndForward
			// 
			this.storeAndForward.BackColor = System.Drawing.Color.Transparent;
			this.storeAndForward.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.storeAndForward.Location = new System.Drawing.Point(100, 593);
			this.storeAndForward.Name = "storeAndForward";
			this.storeAndForward.Size = new System.Drawing.Size(403, 44);
			this.storeAndForward.TabIndex = 3;
			this.storeAndForward.Text = "Enable Store && Forward";
			this.storeAndForward.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.storeAndForward.UseVisualStyleBackColor = false;
			// 
			// BraraVoDeviceApp
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.ClientSize = new System.Drawing.Size(602, 645);
			this.Controls.Add(this.storeAndForward);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Name = "BraraVoDeviceApp";
			this.Padding = new System.Windows.Forms.Padding(50, 0, 50, 0);
			this.Text = "BraraVoDeviceApp";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.BraraVoDeviceApp_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
