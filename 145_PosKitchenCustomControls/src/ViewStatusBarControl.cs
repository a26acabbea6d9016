using System.Windows;
using System.Windows.Controls;

namespace Pos.Kitchen.CustomControls
{
    /// <summary>
    /// The status bar of one kitchen view: its name, page and order count, average bump time and
    /// load-balancing override. Its DataContext is the view's IViewStatusBarViewModel.
    /// </summary>
    public class ViewStatusBarControl : Control
    {
        static ViewStatusBarControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ViewStatusBarControl), new FrameworkPropertyMetadata(typeof(ViewStatusBarControl)));
        }
    }
}
