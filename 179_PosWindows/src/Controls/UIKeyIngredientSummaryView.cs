/*
 * Builds the summary view's whole visual tree in code. Every binding resolves against the
 * DataContext: the control's size, text colour and font, and the border's colours and thickness,
 * come from the view model. Each item of Summaries becomes a TextBlock bound to that item's own
 * fields. When loaded, the view runs the view model's initialize command; nothing else here pushes
 * data, so lines appear only as the view model fills Summaries.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Pos.Windows.Controls
{
    /// <summary>
    /// The panel's key-ingredient summary: one line per counted ingredient ("Count DisplayText"),
    /// drawn from the UIKeyIngredientSummaryViewModel set as DataContext, which is asked to count
    /// once the view is loaded.
    /// </summary>
    public class UIKeyIngredientSummaryView : UserControl
    {
        public UIKeyIngredientSummaryView()
        {
            // FrameworkElementFactory describes the TextBlock so the DataTemplate can create one
            // per summary; its bindings resolve against that summary, not the view model.
            var line = new FrameworkElementFactory(typeof(TextBlock));
            // For a summary with Count 3 and DisplayText "Onion" the line reads "3 Onion".
            var text = new MultiBinding { StringFormat = "{0} {1}" };
            text.Bindings.Add(new Binding(nameof(UIKeyIngredientSummaryViewModel.KeyIngredientSummaryBinder.Count)));
            text.Bindings.Add(new Binding(nameof(UIKeyIngredientSummaryViewModel.KeyIngredientSummaryBinder.DisplayText)));
            line.SetBinding(TextBlock.TextProperty, text);

            var list = new ItemsControl { ItemTemplate = new DataTemplate { VisualTree = line } };
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(UIKeyIngredientSummaryViewModel.Summaries)));

            var border = new Border { Child = list };
            border.SetBinding(Border.BackgroundProperty, new Binding(nameof(UIKeyIngredientSummaryViewModel.Background)));
            border.SetBinding(Border.BorderBrushProperty, new Binding(nameof(UIKeyIngredientSummaryViewModel.BorderBrush)));
            border.SetBinding(Border.BorderThicknessProperty, new Binding(nameof(UIKeyIngredientSummaryViewModel.BorderThickness)));
            Content = border;

            SetBinding(WidthProperty, new Binding(nameof(UIKeyIngredientSummaryViewModel.Width)));
            SetBinding(HeightProperty, new Binding(nameof(UIKeyIngredientSummaryViewModel.Height)));
            SetBinding(ForegroundProperty, new Binding(nameof(UIKeyIngredientSummaryViewModel.TextColor)));
            // Dotted paths reach into the view model's Font object, which nameof could not
            // express.
            SetBinding(FontFamilyProperty, new Binding("Font.FontFamily"));
            SetBinding(FontSizeProperty, new Binding("Font.FontSize"));
            SetBinding(FontStyleProperty, new Binding("Font.FontStyle"));
            SetBinding(FontWeightProperty, new Binding("Font.FontWeight"));

            // The cast and ?. make this do nothing when the DataContext is missing or another
            // type; it runs each time Loaded is raised.
            Loaded += (sender, e) => (DataContext as UIKeyIngredientSummaryViewModel)?.InitializeDelegateCommand.Execute(null);
        }
    }
}
