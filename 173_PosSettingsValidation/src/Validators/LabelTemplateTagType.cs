/*
 * Kinds of label template tag, with None as the default zero value.
 */
namespace Pos.Settings.Validation.Validators
{
    public enum LabelTemplateTagType
    {
        None,

        Bold,
        Bottom,
        Center,
        DoubleHeight,
        DoubleWidth,
        FontB,
        Invert,
        Right,
        Wrap
    }
}
