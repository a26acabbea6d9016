using System.Linq;

namespace Pos.Settings
{
    /// <summary>
    /// Each TipType value is an option that is added to all check presenters during a transaction.  Choosing a TipType from the check presenter will give the option to enter a dollar amount or a percentage (depending on the TipType selected by the user) that represents the amount the customer is tipping.  The value derived from the selected TipType is passed to the orchestrator via <see cref="Pos.Domain.SelectedTender"/>.
    /// </summary>
    public enum TipType : byte
    {
        /// <summary>
        /// Prompts the user for a percentage value that represents the percentage of the check the customer is tipping.
        /// </summary>
        Percent = 0,

        /// <summary>
        /// Prompts the user for a dollar amount that represents the amount the customer is tipping.
        /// </summary>
        FixedAmount = 1,
        FlatAmount = 2,
        PercentOfSubtal = 3,
        Amount = 4,
    }
}
