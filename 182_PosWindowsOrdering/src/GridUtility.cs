/*
 * Builds read-only, unsortable DataGrid text columns sized by star width and styled from a shared
 * resource dictionary. The static constructor reads four styles once. Both public factories start
 * from the same base column, then the numeric one adds a format and the numeric cell and
 * right-aligned header styles.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace Pos.Windows.Ordering
{
    public static class GridUtility
    {
        static readonly Style BaseCellStyle;
        static readonly Style LeftAlignedColumnHeader;
        static readonly Style NumericCellStyle;
        static readonly Style RightAlignedColumnHeader;

        static GridUtility()
        {
            // Single throws unless exactly one merged dictionary has this source, so any use of
            // the class fails if the dictionary is missing or merged twice.
            var resource = Application.Current.Resources.MergedDictionaries.Single(d => d.Source.OriginalString == "pack://application:,,,/Register;component/ResourceDictionary/GridReports.xaml");
            BaseCellStyle = (Style)resource["BaseCellStyle"];
            NumericCellStyle = (Style)resource["NumericCellStyle"];
            LeftAlignedColumnHeader = (Style)resource["LeftAlignedColumnHeader"];
            RightAlignedColumnHeader = (Style)resource["RightAlignedColumnHeader"];
        }

        public static DataGridTextColumn CreateColumn(string header, string binding, double starWidth)
        {
            var column = CreateColumnBase(header, binding, starWidth);
            column.CellStyle = BaseCellStyle;
            column.HeaderStyle = LeftAlignedColumnHeader;
            return column;
        }

        private static DataGridTextColumn CreateColumnBase(string header, string binding, double starWidth)
        {
            // Star widths are shares of the remaining width: columns with 1 and 3 get 25% and 75%.
            return new DataGridTextColumn
            {
                Binding = new Binding(binding),
                CanUserSort = false,
                Header = header,
                IsReadOnly = true,
                Width = new DataGridLength(starWidth, DataGridLengthUnitType.Star),
            };
        }

        public static DataGridTextColumn CreateNumericColumn(string header, string binding, double starWidth, string stringFormat = null)
        {
            var column = CreateColumnBase(header, binding, starWidth);
            // A null format leaves the value shown unformatted.
            column.Binding.StringFormat = stringFormat;
            column.CellStyle = NumericCellStyle;
            column.HeaderStyle = RightAlignedColumnHeader;
            return column;
        }
    }
}
