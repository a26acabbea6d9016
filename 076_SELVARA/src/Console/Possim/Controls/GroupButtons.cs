/*
 * Lays out three buttons side by side as a selector for the PC-POS screen, keeping a "pressed"
 * flag per button and painting pressed buttons in ColorPressed. All three Click events go through
 * button_Click: in group mode (switched on by the constructor) it clears every flag before setting
 * the clicked one, so a click leaves only that button pressed. Every flag setter repaints all
 * three buttons through SetButtonState. Code can also choose the pressed button with
 * ForcePressedButton, read it back with AnyButtonPressed and GetPressedButton, and hear of clicks
 * through OnGroupButtonClicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SELVARA.Console.Possim.Controls
{
    /// <summary>
    /// Clase de uso general para grupos de botones del tipo asJS del PC-POS
    /// </summary>
    public partial class GroupButtons : UserControl
    {
        /// <summary>
        /// Backing flags, always changed through the ButtonNPressed properties so the colours
        /// follow each change.
        /// </summary>
        private bool _Button1Pressed = false;
        private bool _Button2Pressed = false;
        private bool _Button3Pressed = false;

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        private bool __AsGroupButtons = false;
        /// <summary>
        /// Back colour of pressed buttons; unpressed ones go back to SystemColors.Control.
        /// </summary>
        private Color _ColorPressed = Color.DarkGray;

        /// <summary>
        /// Raised with the clicked Button as sender, after flags and colours are updated, so
        /// handlers read the new state.
        /// </summary>
        public event EventHandler OnGroupButtonClicked;
        public GroupButtons()
        {
            InitializeComponent();
            // Keeps the three button widths summing to the control's width on every resize.
            this.SizeChanged += new EventHandler(GroupBottons_SizeChanged);
            button1.Click += new EventHandler(button_Click);
            button2.Click += new EventHandler(button_Click);
            button3.Click += new EventHandler(button_Click);
            AsGroupButtons = true;
        }

        /// <summary>
        /// With group mode off, a click only sets the clicked button's flag and never clears one,
        /// so flags add up and a pressed button stays pressed.
        /// </summary>
        void button_Click(object sender, EventArgs e)
        {
            Button bt = (Button)sender;
            if (AsGroupButtons)
            {
                Button1Pressed = false;
                Button2Pressed = false;
                Button3Pressed = false;
            }

            if (bt == button1) Button1Pressed = true;
            if (bt == button2) Button2Pressed = true;
            if (bt == button3) Button3Pressed = true;

            if (OnGroupButtonClicked != null) OnGroupButtonClicked(sender, e);
        }

        public bool Button1Pressed
        {
            get { return _Button1Pressed; }
            // Each setter repaints all three buttons, not just its own.
            set { _Button1Pressed = value; SetButtonState(); }
        }
        public bool Button2Pressed
        {
            get { return _Button2Pressed; }
            set { _Button2Pressed = value; SetButtonState(); }
        }
        public bool Button3Pressed
        {
            get { return _Button3Pressed; }
            set { _Button3Pressed = value; SetButtonState(); }
        }

        public bool AsGroupButtons
        {
            get { return __AsGroupButtons; }
            set { __AsGroupButtons = value; }
        }
        void GroupBottons_SizeChanged(object sender, EventArgs e)
        {
            // Integer division; the third button takes the remainder. Width 256 gives 85, 85 and
            // 256 - 170 = 86.
            int NewWidth = this.Width / 3;
            button1.Width = NewWidth;
            button2.Width = NewWidth;
            button3.Width = this.Width - (NewWidth * 2);
        }
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Botton1_Text
        {
            get { return button1.Text; }
            set { button1.Text = value; }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ColorPressed
        {
            get { return _ColorPressed; }
            set { _ColorPressed = value; SetButtonState(); }
        }

        /// <summary>
        /// Derives every button's colour from its flag, so the colours depend only on the flags and
        /// ColorPressed.
        /// </summary>
        private void SetButtonState()
        {
            button1.BackColor = Button1Pressed ? _ColorPressed : SystemColors.Control;
            button2.BackColor = Button2Pressed ? _ColorPressed : SystemColors.Control;
            button3.BackColor = Button3Pressed ? _ColorPressed : SystemColors.Control;
        }

        /// <summary>
        /// Clears all flags, then sets one by enum value; a value matching no case leaves every
        /// button unpressed. OnGroupButtonClicked is not raised.
        /// </summary>
        public void ForcePressedButton(GROUP_BUTTON_STATES Button)
        {
            Button1Pressed = false;
            Button2Pressed = false;
            Button3Pressed = false;
            switch (Button)
            {
                case GROUP_BUTTON_STATES.credit:
                    Button1Pressed = true;
                    break;
                case GROUP_BUTTON_STATES.debit:
                    Button2Pressed = true;
                    break;
                case GROUP_BUTTON_STATES.getcard:
                    Button3Pressed = true;
                    break;
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Botton2_Text
        {
            get { return button2.Text; }
            set { button2.Text = value; }
        }

  
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Botton3_Text
        {
            get { return button3.Text; }
            set { button3.Text = value; }
        }

        public bool AnyButtonPressed()
        {
            if (!Button1Pressed && !Button2Pressed && !Button3Pressed)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Checks buttons in order 1, 2, 3 and returns the first pressed one's text. With none
        /// pressed it still returns button3's text, so callers need AnyButtonPressed to tell the
        /// two apart.
        /// </summary>
        public string GetPressedButton()
        {
            if (Button1Pressed)
                return button1.Text;
            else if (Button2Pressed)
                return button2.Text;
            else
                return button3.Text;
        }
    }
}
