/*
 * Holds a display text and a count, with an optional row and column. The two-argument constructor,
 * which the counts task uses, leaves row and column at zero. Only the count can change after
 * construction.
 */
namespace Pos.Windows.Tasks
{
    public class KeyIngredientCount
    {
        private readonly int _column;
        private int _count;
        private readonly string _displayText;
        private readonly int _row;

        public KeyIngredientCount(string displayText, int count)
        {
            _displayText = displayText;
            _count = count;
        }

        public KeyIngredientCount(int column, int count, string displayText, int row)
        {
            _column = column;
            _count = count;
            _displayText = displayText;
            _row = row;
        }

        public int Column
        {
            get { return _column; }
        }

        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        public string DisplayText
        {
            get { return _displayText; }
        }

        public int Row
        {
            get { return _row; }
        }
    }
}
