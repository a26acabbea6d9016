using System.Windows;
using System.Windows.Controls;

namespace Pos.Kitchen.CustomControls
{
    /// <summary>
    /// Interaction logic for DisplayStatusBar.
    /// </summary>
    public class DisplayStatusBarControl : Control
    {
        /// <summary>
        /// Every property is a plain display string with no default, so each stays null until bound
        /// or set. The control does no formatting, parsing or validation. Values such as the
        /// average bump time arrive already formatted, so any change to how they read belongs with
        /// whatever sets them.
        /// </summary>
        public static readonly DependencyProperty AverageBumpTimeTextProperty = DependencyProperty.Register("AverageBumpTimeText", typeof(string), typeof(DisplayStatusBarControl), new PropertyMetadata());
        public static readonly DependencyProperty DateTimeTextProperty = DependencyProperty.Register("DateTimeText", typeof(string), typeof(DisplayStatusBarControl), new PropertyMetadata());
        public static readonly DependencyProperty DisplayNameTextProperty = DependencyProperty.Register("DisplayNameText", typeof(string), typeof(DisplayStatusBarControl), new PropertyMetadata());
        public static readonly DependencyProperty LoadBalancingOverrideNameTextProperty = DependencyProperty.Register("LoadBalancingOverrideNameText", typeof(string), typeof(DisplayStatusBarControl), new PropertyMetadata());
        public static readonly DependencyProperty OrderCountTextProperty = DependencyProperty.Register("OrderCountText", typeof(string), typeof(DisplayStatusBarControl), new PropertyMetadata());
        public static readonly DependencyProperty PageTextProperty = DependencyProperty.Register("PageText", typeof(string), typeof(DisplayStatusBarControl), new PropertyMetadata());
        public static readonly DependencyProperty VersionTextProperty = DependencyProperty.Register("VersionText", typeof(string), typeof(DisplayStatusBarControl), new PropertyMetadata());

        #region Constructor

        static DisplayStatusBarControl()
        {
            // This redirects the default style key to this type so WPF looks up its template in
            // the theme dictionary. Without it the control falls back to the style for Control and
            // has no template of its own.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DisplayStatusBarControl), new FrameworkPropertyMetadata(typeof(DisplayStatusBarControl)));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the average time of the bump.
        /// </summary>
        /// <value>The average time of the bump.</value>
        public string AverageBumpTimeText
        {
            get { return (string)GetValue(AverageBumpTimeTextProperty); }
            set { SetValue(AverageBumpTimeTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the time of the day.
        /// </summary>
        /// <value>The time of the day.</value>
        public string DateTimeText
        {
            // DateTimeText is a string, so it only changes when the source pushes a new value; the
            // control has no timer of its own to keep the time current.
            get { return (string)GetValue(DateTimeTextProperty); }
            set { SetValue(DateTimeTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
        public string DisplayNameText
        {
            get { return (string)GetValue(DisplayNameTextProperty); }
            set { SetValue(DisplayNameTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the load balancing override.
        /// </summary>
        /// <value>The name of the load balancing override.</value>
        public string LoadBalancingOverrideNameText
        {
            get { return (string)GetValue(LoadBalancingOverrideNameTextProperty); }
            set { SetValue(LoadBalancingOverrideNameTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the order count.
        /// </summary>
        /// <value>The order count.</value>
        public string OrderCountText
        {
            get { return (string)GetValue(OrderCountTextProperty); }
            set { SetValue(OrderCountTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the page number.
        /// </summary>
        /// <value>The page number.</value>
        public string PageText
        {
            get { return (string)GetValue(PageTextProperty); }
            set { SetValue(PageTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        public string VersionText
        {
            get { return (string)GetValue(VersionTextProperty); }
            set { SetValue(VersionTextProperty, value); }
        }

        #endregion
    }
}
