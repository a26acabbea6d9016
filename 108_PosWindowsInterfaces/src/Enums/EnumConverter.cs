/*
 * Maps enums from the Pos namespace and from this namespace onto this namespace's button and
 * layout enums, and onto WPF alignment values. Each static method is a stateless switch with one
 * case per accepted input and no fallback value. Any input without a case throws
 * InvalidOperationException, so callers must handle or prevent that rather than expect an Unknown
 * result.
 */
using System;
using System.Windows;
using ButtonStyleTypeOld = Pos.ButtonStyleType;
using ImageStretchTypeOld = Pos.ImageStretch;

namespace Pos.Windows.Interfaces.Enums
{
    public static class EnumConverter
    {
        #region Public Methods

        /// <summary>
        /// Maps each Pos.ButtonStyleType name to the UserDefinedButtonType of the same name, for
        /// example Glass to UserDefinedButtonType.Glass with value 3; UserDefinedButtonType.Unknown
        /// is never returned.
        /// </summary>
        public static UserDefinedButtonType ConvertButtonStyleType(ButtonStyleTypeOld buttonStyleType)
        {
            switch (buttonStyleType)
            {
                case ButtonStyleTypeOld.Classic:
                    return UserDefinedButtonType.Classic;

                case ButtonStyleTypeOld.Flat:
                    return UserDefinedButtonType.Flat;

                case ButtonStyleTypeOld.Glass:
                    return UserDefinedButtonType.Glass;

                case ButtonStyleTypeOld.Gradient:
                    return UserDefinedButtonType.Gradient;

                case ButtonStyleTypeOld.HandDrawn:
                    return UserDefinedButtonType.HandDrawn;

                case ButtonStyleTypeOld.Image:
                    return UserDefinedButtonType.Image;

                case ButtonStyleTypeOld.Shaded:
                    return UserDefinedButtonType.Shaded;

                case ButtonStyleTypeOld.Sharp:
                    return UserDefinedButtonType.Sharp;


                // Any value not matched above, including an integer cast to the enum, ends here
                // instead of mapping to Unknown.
                default:
                    throw new InvalidOperationException("Conversion failed, unknown ButtonStyleType");
            }
        }

        /// <summary>
        /// Returns the WPF alignment of the same name for Left, Center and Right;
        /// HorizontalAlignment.Stretch is never produced.
        /// </summary>
        public static HorizontalAlignment ConvertHorizontalTextAlignmentType(HorizontalAlignmentType horizontalAlignmentType)
        {
            switch (horizontalAlignmentType)
            {
                case HorizontalAlignmentType.Left:
                    return HorizontalAlignment.Left;

                case HorizontalAlignmentType.Center:
                    return HorizontalAlignment.Center;

                case HorizontalAlignmentType.Right:
                    return HorizontalAlignment.Right;

                default:
                    throw new InvalidOperationException("Conversion failed, unknown HorizontalAlignmentType");
            }
        }

        /// <summary>
        /// Maps Pos.ImageStretch names to ImageLayoutType, for example UniformToFill to value 4;
        /// ImageLayoutType.Unknown is never returned, and any other input throws.
        /// </summary>
        public static ImageLayoutType ConvertImageStretchType(ImageStretchTypeOld imageStretch)
        {
            switch (imageStretch)
            {
                case ImageStretchTypeOld.Fill:
                    return ImageLayoutType.Fill;

                case ImageStretchTypeOld.None:
                    return ImageLayoutType.None;

                case ImageStretchTypeOld.Uniform:
                    return ImageLayoutType.Uniform;

                case ImageStretchTypeOld.UniformToFill:
                    return ImageLayoutType.UniformToFill;

                default:
                    throw new InvalidOperationException("Conversion failed, unknown ImageStretch");
            }
        }

        /// <summary>
        /// Returns WPF Top, Center or Bottom for the matching VerticalTextAlignmentType;
        /// VerticalAlignment.Stretch is never produced.
        /// </summary>
        public static VerticalAlignment ConvertVerticalTextAlignmentType(VerticalTextAlignmentType verticalTextAlignmentType)
        {
            switch (verticalTextAlignmentType)
            {
                case VerticalTextAlignmentType.Bottom:
                    return VerticalAlignment.Bottom;

                case VerticalTextAlignmentType.Center:
                    return VerticalAlignment.Center;

                case VerticalTextAlignmentType.Top:
                    return VerticalAlignment.Top;

                default:
                    throw new InvalidOperationException("Conversion failed, unknown VerticalTextAlignmentType");
            }
        }

        #endregion
    }
}
