/*
 * Describes a summary modifier line that holds only a settable description.
 */
namespace Pos.Kitchen.Interfaces.Models;

public interface ISummaryModifierModel
{
    #region Properties
    string Description { get; set; }
    #endregion
}
