/*
 * Creates a Binding on a path of the given source object and attaches it to a target's dependency
 * property. It returns the resulting expression so callers can update or clear it later.
 */
using System.Windows;
using System.Windows.Data;

namespace Pos.Common.Mvvm.Helpers
{
    /// <summary>
    /// Binds a dependency property of a control to a property of its view model in code.
    /// </summary>
    public static class BindingHelper
    {
        public static BindingExpressionBase SetBasicBinding(string path, DependencyProperty property, object source, DependencyObject target, BindingMode mode = BindingMode.Default)
        {
            return BindingOperations.SetBinding(target, property, new Binding(path) { Source = source, Mode = mode });
        }

        /// <summary>
        /// Works like SetBasicBinding but passes values through the converter, along with the
        /// optional converter parameter.
        /// </summary>
        public static BindingExpressionBase SetBindingWithConverter(string path, DependencyProperty property, object source, DependencyObject target, IValueConverter converter, BindingMode mode = BindingMode.Default, object converterParameter = null)
        {
            return BindingOperations.SetBinding(target, property, new Binding(path) { Source = source, Mode = mode, Converter = converter, ConverterParameter = converterParameter });
        }
    }
}
