/*
 * Declares one key ingredient cell: its grid position, its count and count text, and colors for
 * the count and the label. Every member is settable except CountText. Initialize takes the
 * ingredient model, and UpdateProperties takes the summary model.
 */
using Pos.Kitchen.Interfaces.Models;
using System;
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IKeyIngredientViewModel : IDisposable
    {
        #region Properties

        Color CellBorderColor { get; set; }

        int ColumnIndex { get; set; }

        int Count { get; set; }

        Color CountBackgroundColor { get; set; }
        
        /// <summary>
        /// Read-only text form next to the settable integer Count.
        /// </summary>
        string CountText { get; }

        Color CountTextColor { get; set; }

        string DisplayText { get; set; }

        Color DisplayTextBackgroundColor { get; set; }
        
        Color DisplayTextColor { get; set; }

        int RowIndex { get; set; }

        #endregion

        #region Methods

        void Initialize(IKeyIngredientModel model);

        void UpdateProperties(IKeyIngredientSummaryModel keyIngredientSummaryModel);

        #endregion
    }
}
