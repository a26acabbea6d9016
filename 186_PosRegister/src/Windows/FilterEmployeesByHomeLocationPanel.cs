using System;
using System.Windows;
using System.Windows.Controls;
using Pos.Register.Resources;
using Pos.Windows.Controls;

namespace Pos.Register.Windows
{
    /// <summary>
    /// The filter of an employee chooser (ButtonChooserDlg whose choices hold employees): checked,
    /// it keeps only the employees whose home location is LocationId.
    /// </summary>
    public class FilterEmployeesByHomeLocationPanel : CheckBox
    {
        public Guid LocationId { get; set; }

        public FilterEmployeesByHomeLocationPanel()
        {
            Content = EditorCaptions.Home;
            Margin = new Thickness(10);
            Checked += (sender, e) => Filter(true);
            Unchecked += (sender, e) => Filter(false);
        }

        private void Filter(bool homeLocationOnly)
        {
            var chooser = Window.GetWindow(this) as ButtonChooserDlg;
            chooser?.FilterChoices(choice => !homeLocationOnly || (choice.Tag as Employee)?.HomeLocationId == LocationId);
        }
    }
}
