/*
 * Displays one order line through quantity and description text blocks, styled and filled by
 * bindings to an IOrderCardRowViewModel, and can make both text blocks blink. SetCustomBindings
 * binds each dependency property to a view model property, converting colors to brushes, a font
 * name to a FontFamily and flags to Visibility. OnApplyTemplate caches the two text blocks and the
 * view model, and SetBlinkingAnimation uses those together with the bound foreground brush. The
 * calls must therefore come in this order: set DataContext, SetCustomBindings, ApplyTemplate, then
 * SetBlinkingAnimation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Pos.Common.Mvvm.Converters;
using Pos.Common.Mvvm.Helpers;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.CustomControls
{
    /// <summary>
    /// SetBlinkingAnimation hands both of these text blocks to Storyboard.Begin as animation
    /// targets.
    /// </summary>
    [TemplatePart (Name = "PART_QuantityTextBlock", Type = typeof (TextBlock))]
    [TemplatePart (Name = "PART_DescriptionTextBlock", Type = typeof (TextBlock))]
    public class OrderCardRowControl : Control
    {
        #region Fields

        /// <summary>
        /// The icon visibilities default to Visible until SetCustomBindings binds them to
        /// ShowCompleteIcon and ShowFireIcon.
        /// </summary>
        public static readonly DependencyProperty CompleteIconVisibilityProperty;
        public static readonly DependencyProperty DescriptionTextProperty;
        public static readonly DependencyProperty FireIconVisibilityProperty;
        public static readonly DependencyProperty ModifierIndicatorTextProperty;
        public static readonly DependencyProperty OrderItemBackgroundBrushProperty;
        public static readonly DependencyProperty OrderItemFontFamilyProperty;
        /// <summary>
        /// Defaults to 0.0 until it is bound to OrderItemFontSize.
        /// </summary>
        public static readonly DependencyProperty OrderItemFontSizeProperty;
        /// <summary>
        /// Besides styling the text, its Color is the color the blink returns to.
        /// </summary>
        public static readonly DependencyProperty OrderItemForegroundBrushProperty;
        public static readonly DependencyProperty QuantityTextProperty;

        private TextBlock _descriptionTextBlock;
        /// <summary>
        /// Built on the first SetBlinkingAnimation call that passes both flags, and reused on later
        /// calls.
        /// </summary>
        private Storyboard _itemBlinkingStoryboard;
        /// <summary>
        /// Cached in OnApplyTemplate and read by SetBlinkingAnimation.
        /// </summary>
        private IOrderCardRowViewModel _orderCardRowViewModel;
        private TextBlock _quantityTextBlock;

        #endregion //Fields

        #region Properties

        public Visibility CompleteIconVisibility
        {
            get => (Visibility) GetValue (CompleteIconVisibilityProperty);
            set => SetValue (CompleteIconVisibilityProperty, value);
        }

        public string DescriptionText
        {
            get => (string) GetValue (DescriptionTextProperty);
            set => SetValue (DescriptionTextProperty, value);
        }

        public Visibility FireIconVisibility
        {
            get => (Visibility) GetValue (FireIconVisibilityProperty);
            set => SetValue (FireIconVisibilityProperty, value);
        }

        public string ModifierIndicatorText
        {
            get => (string) GetValue (ModifierIndicatorTextProperty);
            set => SetValue (ModifierIndicatorTextProperty, value);
        }

        public SolidColorBrush OrderItemBackgroundBrush
        {
            get => (SolidColorBrush) GetValue (OrderItemBackgroundBrushProperty);
            set => SetValue (OrderItemBackgroundBrushProperty, value);
        }

        public FontFamily OrderItemFontFamily
        {
            get => (FontFamily) GetValue (OrderItemFontFamilyProperty);
            set => SetValue (OrderItemFontFamilyProperty, value);
        }

        public double OrderItemFontSize
        {
            get => (double) GetValue (OrderItemFontSizeProperty);
            set => SetValue (OrderItemFontSizeProperty, value);
        }

        public SolidColorBrush OrderItemForegroundBrush
        {
            get => (SolidColorBrush) GetValue (OrderItemForegroundBrushProperty);
            set => SetValue (OrderItemForegroundBrushProperty, value);
        }

        public string QuantityText
        {
            get => (string) GetValue (QuantityTextProperty);
            set => SetValue (QuantityTextProperty, value);
        }

        #endregion //Properties

        #region Constructors

        static OrderCardRowControl ()
        {
            CompleteIconVisibilityProperty = DependencyProperty.Register (
                nameof (CompleteIconVisibility),
                typeof (Visibility),
                typeof (OrderCardRowControl),
                new PropertyMetadata (
                    Visibility.Visible
                    )
                );

            DescriptionTextProperty = DependencyProperty.Register (
                nameof (DescriptionText),
                typeof (string),
                typeof (OrderCardRowControl)
                );

            FireIconVisibilityProperty = DependencyProperty.Register (
                nameof (FireIconVisibility),
                typeof (Visibility),
                typeof (OrderCardRowControl),
                new PropertyMetadata (
                    Visibility.Visible
                    )
                );

            ModifierIndicatorTextProperty = DependencyProperty.Register (
                nameof (ModifierIndicatorText),
                typeof (string),
                typeof (OrderCardRowControl)
                );

            OrderItemBackgroundBrushProperty = DependencyProperty.Register (
                nameof (OrderItemBackgroundBrush),
                typeof (SolidColorBrush),
                typeof (OrderCardRowControl)
                );

            OrderItemFontFamilyProperty = DependencyProperty.Register (
                nameof (OrderItemFontFamily),
                typeof (FontFamily),
                typeof (OrderCardRowControl)
                );

            OrderItemFontSizeProperty = DependencyProperty.Register (
                nameof (OrderItemFontSize),
                typeof (double),
                typeof (OrderCardRowControl),
                new PropertyMetadata (
                    0.0
                    )
                );

            OrderItemForegroundBrushProperty = DependencyProperty.Register (
                nameof (OrderItemForegroundBrush),
                typeof (SolidColorBrush),
                typeof (OrderCardRowControl)
                );

            QuantityTextProperty = DependencyProperty.Register (
                nameof (QuantityText),
                typeof (string),
                typeof (OrderCardRowControl)
                );

            DefaultStyleKeyProperty.OverrideMetadata (
                typeof (OrderCardRowControl),
                new FrameworkPropertyMetadata (
                    typeof (OrderCardRowControl)
                    )
                );
        }

        #endregion //Constructors

        #region Methods

        public override void OnApplyTemplate ()
        {
            base.OnApplyTemplate ();

            _quantityTextBlock = (TextBlock) Template.FindName ("PART_QuantityTextBlock", this);
            _descriptionTextBlock = (TextBlock) Template.FindName ("PART_DescriptionTextBlock", this);
            // A hard cast: a DataContext of another type throws here, and a null one leaves the
            // field null.
            _orderCardRowViewModel = (IOrderCardRowViewModel) DataContext;
        }

        public void SetBlinkingAnimation ()
        {
            // Both flags are read once per call; nothing here stops the animation if they change
            // later.
            if (_orderCardRowViewModel.UseItemColors && _orderCardRowViewModel.UseBlinkingAnimation)
            {
                if (_itemBlinkingStoryboard == null)
                {
                    // Repeats the one-second cycle built below without end.
                    _itemBlinkingStoryboard = new Storyboard
                    {
                        RepeatBehavior = RepeatBehavior.Forever
                    };

                    var animation = new ColorAnimationUsingKeyFrames ();

                    // With no target name, the animation acts on whichever element is passed to
                    // Begin and changes the Color of that element's foreground brush.
                    animation.SetValue (
                        Storyboard.TargetPropertyProperty,
                        new PropertyPath ("(TextElement.Foreground).(SolidColorBrush.Color)", Array.Empty<object> ())
                    );

                    // In each cycle the color eases from its current value to transparent by 500
                    // ms, then back to the row's foreground color by 1000 ms.
                    var colorKeyFrame = new EasingColorKeyFrame (Colors.Transparent, TimeSpan.FromMilliseconds (500));
                    colorKeyFrame.Freeze ();
                    animation.KeyFrames.Add (colorKeyFrame);

                    // The foreground color is captured when the storyboard is first built, so
                    // later changes to the bound color do not reach the cached storyboard; a null
                    // brush throws here.
                    colorKeyFrame = new EasingColorKeyFrame (OrderItemForegroundBrush.Color,
                        TimeSpan.FromMilliseconds (1000));
                    colorKeyFrame.Freeze ();
                    animation.KeyFrames.Add (colorKeyFrame);

                    // Freezing makes the key frames and the animation read-only, so the storyboard
                    // can be begun on both text blocks.
                    animation.Freeze ();
                    _itemBlinkingStoryboard.Children.Add (animation);
                }

                // The storyboard is begun separately on each text block; passing true makes it
                // controllable, so it can later be paused or stopped through the same text block.
                _itemBlinkingStoryboard.Begin (_quantityTextBlock, true);
                _itemBlinkingStoryboard.Begin (_descriptionTextBlock, true);
            }
        }

        public void SetCustomBindings ()
        {
            // The source of every binding is this view model object as it is at call time, so
            // DataContext must be set before this call.
            var rowViewModel = (IOrderCardRowViewModel) DataContext;

            // One converter instance of each kind is shared by all the bindings below.
            var colorToSolidColorBrushValueConverter = new ColorToSolidColorBrushValueConverter ();
            var boolToVisibilityConverter = new BooleanToVisibilityConverter ();
            var stringToFontFamilyValueConverter = new StringToFontFamilyValueConverter ();

            BindingHelper.SetBasicBinding (
                "OrderItemFontSize",
                OrderItemFontSizeProperty,
                rowViewModel,
                this
            );

            BindingHelper.SetBindingWithConverter (
                "OrderItemFontName",
                OrderItemFontFamilyProperty,
                rowViewModel,
                this,
                stringToFontFamilyValueConverter
            );

            BindingHelper.SetBasicBinding (
                "DescriptionText",
                DescriptionTextProperty,
                rowViewModel,
                this
            );

            BindingHelper.SetBasicBinding (
                "QuantityText",
                QuantityTextProperty,
                rowViewModel,
                this
            );

            BindingHelper.SetBasicBinding (
                "ModifierIndicatorText",
                ModifierIndicatorTextProperty,
                rowViewModel,
                this
            );

            // Background and foreground colors use the same converter; only the background binding
            // passes a converter parameter.
            BindingHelper.SetBindingWithConverter (
                "OrderItemBackgroundColor",
                OrderItemBackgroundBrushProperty,
                rowViewModel,
                this,
                colorToSolidColorBrushValueConverter,
                converterParameter: 0.5
            );

            BindingHelper.SetBindingWithConverter (
                "OrderItemForegroundColor",
                OrderItemForegroundBrushProperty,
                rowViewModel,
                this,
                colorToSolidColorBrushValueConverter
            );

            // BooleanToVisibilityConverter turns the two show flags into the icon visibilities.
            BindingHelper.SetBindingWithConverter (
                "ShowFireIcon",
                FireIconVisibilityProperty,
                rowViewModel,
                this,
                boolToVisibilityConverter
            );

            BindingHelper.SetBindingWithConverter (
                "ShowCompleteIcon",
                CompleteIconVisibilityProperty,
                rowViewModel,
                this,
                boolToVisibilityConverter
            );
        }

        #endregion //Methods
    }
}
