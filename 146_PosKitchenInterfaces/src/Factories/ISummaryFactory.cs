/*
 * Creates summary item models and summary modifier models, and neither method takes arguments.
 */
using Pos.Kitchen.Interfaces.Models;

namespace Pos.Kitchen.Interfaces.Factories;

public interface ISummaryFactory
{
    #region Methods
    ISummaryItemModel CreateSummaryItemModel();
    ISummaryModifierModel CreateSummaryModifierModel();
    #endregion
}
