/*
 * Holds a display text, quantity, row and column, and a list of item ids that starts empty rather
 * than null.
 */
namespace Pos.Windows.Tasks
{
    public class KeyIngredientDataSummary
    {
        public KeyIngredientDataSummary()
        {
            ItemIds = new IdList();
        }

        public int Column { get; set; }

        public string DisplayText { get; set; }

        public IdList ItemIds { get; set; }

        public int Quantity { get; set; }

        public int Row { get; set; }
    }
}
