using System;
using System.Windows.Markup;

namespace Pos.Common.Mvvm.Converters
{
    /// <summary>
    /// Base of the value converters: a markup extension that hands out the converter itself, so
    /// XAML can name a converter inline without declaring it as a resource.
    /// </summary>
    public abstract class BaseConverter : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
