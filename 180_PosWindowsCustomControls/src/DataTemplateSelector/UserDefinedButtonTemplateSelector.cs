using System;
using System.Windows;
using System.Windows.Controls;
using Pos.Windows.Interfaces.Enums;
using Pos.Windows.Interfaces.ViewModels;

namespace Pos.Windows.CustomControls.DataTemplateSelector
{
    /// <summary>
    /// User Defined Button Template Selector
    /// </summary>
    public class UserDefinedButtonTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the classic button data template.
        /// </summary>
        public DataTemplate ClassicButtonDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the flat button data template.
        /// </summary>
        public DataTemplate FlatButtonDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the glass button data template.
        /// </summary>
        public DataTemplate GlassButtonDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the gradient button data template.
        /// </summary>
        public DataTemplate GradientButtonDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the hand drawn button data template.
        /// </summary>
        public DataTemplate HandDrawnButtonDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the image button data template.
        /// </summary>
        public DataTemplate ImageButtonDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the shaded button data template.
        /// </summary>
        public DataTemplate ShadedButtonDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the sharp button data template.
        /// </summary>
        public DataTemplate SharpButtonDataTemplate { get; set; }

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate" /> based on custom logic.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>
        /// Returns a <see cref="T:System.Windows.DataTemplate" /> or null. The default value is null.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Items that are not button view models get null, which lets WPF fall back to its
            // default template.
            if (item is IUserDefinedButtonViewModel udbVM)
            {
                // A type that matches a case whose property was never set also returns null.
                switch (udbVM.ButtonType)
                {
                    case UserDefinedButtonType.Classic:
                        return ClassicButtonDataTemplate;
                    case UserDefinedButtonType.Flat:
                        return FlatButtonDataTemplate;
                    case UserDefinedButtonType.Glass:
                        return GlassButtonDataTemplate;
                    case UserDefinedButtonType.Gradient:
                        return GradientButtonDataTemplate;
                    case UserDefinedButtonType.HandDrawn:
                        return HandDrawnButtonDataTemplate;
                    case UserDefinedButtonType.Image:
                        return ImageButtonDataTemplate;
                    case UserDefinedButtonType.Shaded:
                        return ShadedButtonDataTemplate;
                    case UserDefinedButtonType.Sharp:
                        return SharpButtonDataTemplate;
                    default:
                        // A ButtonType value with no matching case throws, so adding a new enum
                        // member needs a new case here.
                        throw new InvalidOperationException("Register - UserDefinedButtons: Unable to create IUserDefinedButtonViewModel because type is unknown.");
                }
            }
            
            return null;
        }
    }
}
