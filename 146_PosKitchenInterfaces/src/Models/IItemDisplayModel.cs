/*
 * Supplies the item display's settings and its list of item models. UpdateProperties takes a bool
 * isPrimary flag, just as CreateItemDisplayViewModel does.
 */
using Pos.Kitchen.Interfaces.Enums;
using System.Collections.Generic;
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.Models;

public interface IItemDisplayModel
{
    #region Properties
    Color ActiveViewBorderColor { get; }
    bool IsSplitScreenEnabled { get; }
    UserInputType UserInput { get; }
    int ViewId { get; }
    #endregion
    #region Methods
    List<IItemModel> GetItemModels();
    void UpdateProperties(bool isPrimary);
    #endregion
}
