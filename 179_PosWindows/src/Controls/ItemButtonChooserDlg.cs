using System.Collections.Generic;
using Pos.Settings;

namespace Pos.Windows.Controls
{
    /// <summary>
    /// Offers one button per item (named by the item); a tap closes the dialog and SelectedItem is
    /// the item's id.
    /// </summary>
    public class ItemButtonChooserDlg : ButtonChooserDlg
    {
        public ItemButtonChooserDlg(ILocationSettings settings, IEnumerable<int> itemIds)
        {
            ShowOKButton = false;
            foreach (var itemId in itemIds)
            {
                var item = settings.Items.GetById(itemId);
                if (item != null)
                {
                    ButtonChoices.Add(new ButtonChoice(item.Name, itemId));
                }
            }
        }
    }
}
