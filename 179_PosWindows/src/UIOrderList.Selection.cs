using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Pos.State;
using Pos.State.Ordering;

namespace Pos.Windows
{
    public partial class UIOrderList
    {
        /// <summary>
        /// Takes the selection highlight off every row of the grid; what is selected stays in
        /// _selections, so UpdateSelectionState() can draw it again on the page shown next.
        /// </summary>
        private void ClearAllSelectedItems()
        {
            foreach (var border in _labelGrid.Children.OfType<Border>())
            {
                border.Background = null;
            }
        }

        /// <summary>
        /// Empties the red rows under unfulfilled deferred modifiers; RenderRow fills them again
        /// for the rows it draws.
        /// </summary>
        private void ClearDeferredModifierHighlightings()
        {
            foreach (var rectangle in _labelGrid.Children.OfType<Rectangle>())
            {
                rectangle.Fill = null;
            }
        }

        /// <summary>
        /// Draws the selection on the page now shown: each row whose entry is selected gets the
        /// selected background, and the other rows of a tapped entry's item (_secondary) the combo
        /// background. A selected item with modifier selection on is shown by its first row only.
        /// </summary>
        private void UpdateSelectionState()
        {
            ClearAllSelectedItems();
            var selectedRows = new List<int>();
            if (_pages.TryGetValue(_currentPage, out var mappings))
            {
                foreach (var mapping in mappings)
                {
                    if (!_itemRowMappings.TryGetValue(mapping, out var rows))
                    {
                        continue;
                    }

                    for (int index = 0; index < rows.Count; index++)
                    {
                        if (IsRowSelected(mapping, GetRenderIndex(mapping, index)))
                        {
                            selectedRows.Add(rows[index]);
                        }
                    }
                }
            }

            _selectedRows[_currentPage] = selectedRows;
            if (_selections[OrderListItemType.OrderItem].Count + _selections[OrderListItemType.Modifier].Count > 0)
            {
                foreach (var row in _secondary.Where(r => r.PageIndex == _currentPage && !selectedRows.Contains(r.RowIndex)))
                {
                    SetRowBackground(row.RowIndex, BrushHolder.SelectedComboBackground);
                }
            }

            foreach (var row in selectedRows)
            {
                SetRowBackground(row, BrushHolder.SelectedItemBackground);
            }
        }

        /// <summary>
        /// Selects, or takes out of the selection, the entry shown on the given rows. A tap
        /// (showDimmed) on an entry already selected, or deselect, takes it out; otherwise it is
        /// added: without multi-selection alone, else beside the entries of kinds that may go with
        /// it (ClearSelectedItemTypes). showDimmed marks the other rows of the tapped row's item
        /// (but those of deferred modifiers when ignoreDeferredModifiers); updateLabel draws the
        /// change on the grid.
        /// </summary>
        private void UpdateSelectionState(List<PageMapRow> rows, ObjectBaseInt32 selectedItem, bool updateLabel, bool showDimmed,
            bool? multiSelect = null, bool notify = true, bool deselect = false, bool ignoreDeferredModifiers = false)
        {
            if (selectedItem == null || rows == null)
            {
                return;
            }

            var selections = _selections[GetItemTypeFromItem(selectedItem)];
            var selected = selections.FirstOrDefault(s => IsSameEntry(s, selectedItem));
            if (deselect || (showDimmed && selected != null))
            {
                if (selected != null)
                {
                    selections.Remove(selected);
                }

                if (selectedItem is OrderItem deselectedItem)
                {
                    deselectedItem.Selected = false;
                }

                _secondary.Clear();
            }
            else
            {
                if (!(multiSelect ?? MultiSelectionMode))
                {
                    foreach (var item in _selections[OrderListItemType.OrderItem].OfType<OrderItem>())
                    {
                        item.Selected = false;
                    }

                    _selections.ClearAll();
                }

                _secondary.Clear();
                ClearSelectedItemTypes(selectedItem, notify);
                if (selected == null)
                {
                    selections.Add(selectedItem);
                }

                if (selectedItem is OrderItem selectedOrderItem)
                {
                    selectedOrderItem.Selected = true;
                }

                if (showDimmed && rows.Count > 0)
                {
                    _secondary.AddRange(GetDimmedRows(rows, selectedItem, ignoreDeferredModifiers));
                }
            }

            if (updateLabel)
            {
                UpdateSelectionState();
            }
        }

        /// <summary>
        /// The other rows, on the page shown, of the entry that holds the first of the given rows,
        /// when the selected entry is a part of it (a modifier or a combo's component).
        /// </summary>
        private IEnumerable<PageMapRow> GetDimmedRows(List<PageMapRow> rows, ObjectBaseInt32 selectedItem, bool ignoreDeferredModifiers)
        {
            var first = rows[0];
            if (first.PageIndex != _currentPage)
            {
                return Enumerable.Empty<PageMapRow>();
            }

            var owner = _itemRowMappings.LastOrDefault(m => m.Value.Contains(first.RowIndex));
            if (owner.Key == null || IsSameEntry(owner.Key.Item, selectedItem))
            {
                return Enumerable.Empty<PageMapRow>();
            }

            var dimmed = new List<PageMapRow>();
            for (int index = 0; index < owner.Value.Count; index++)
            {
                int row = owner.Value[index];
                if (rows.Any(r => r.RowIndex == row))
                {
                    continue;
                }

                if (ignoreDeferredModifiers && owner.Key.RenderMap.TryGetValue(GetRenderIndex(owner.Key, index), out var renderItem) && renderItem.Item is DeferredModifier)
                {
                    continue;
                }

                dimmed.Add(new PageMapRow(row, _currentPage));
            }

            return dimmed;
        }

        /// <summary>
        /// The RenderMap index of the mapping's index-th row on the page shown: the rows it has on
        /// earlier pages come first.
        /// </summary>
        private int GetRenderIndex(PageMapping mapping, int index)
        {
            return index + mapping.PageMap.Where(p => p.Key < _currentPage).Sum(p => p.Value.Count);
        }

        /// <summary>
        /// Whether the row drawn from RenderMap[renderIndex] shows a selected entry: its own entry
        /// (a modifier, a payment, a promotion line of an item), the part of a combo or promotion
        /// it belongs to, or the whole entry of the mapping.
        /// </summary>
        private bool IsRowSelected(PageMapping mapping, int renderIndex)
        {
            mapping.RenderMap.TryGetValue(renderIndex, out var renderItem);
            var rowItem = renderItem?.Item;
            if (rowItem is OrderItemPromotion itemPromotion)
            {
                rowItem = _order?.Promotions.Find(p => p.Id == itemPromotion.OrderPromotionId) ?? rowItem;
            }

            if (rowItem != null && !(rowItem is OrderItem) && IsEntrySelected(rowItem))
            {
                return true;
            }

            var owner = mapping.IsSpecial
                ? mapping.SubItemRowMappings.Where(s => s.Value.Contains(renderIndex)).Select(s => s.Key).FirstOrDefault()
                : mapping.Item;
            if (owner == null || !IsEntrySelected(owner))
            {
                return false;
            }

            // With modifier selection an item is shown selected by its own first row, so its
            // modifiers can be told apart.
            return !(owner is OrderItem) || !SourceControl.AllowModifierSelection || IsSameEntry(rowItem, owner) && IsFirstRowOf(mapping, owner, renderIndex);
        }

        private bool IsFirstRowOf(PageMapping mapping, ObjectBaseInt32 owner, int renderIndex)
        {
            if (mapping.IsSpecial && mapping.SubItemRowMappings.TryGetValue(owner, out var rows))
            {
                return rows.FirstOrDefault() == renderIndex;
            }

            return renderIndex == 0;
        }

        private bool IsEntrySelected(ObjectBaseInt32 entry)
        {
            return _selections[GetItemTypeFromItem(entry)].Any(s => IsSameEntry(s, entry));
        }

        private static bool IsSameEntry(ObjectBaseInt32 first, ObjectBaseInt32 second)
        {
            return ReferenceEquals(first, second) || (first != null && second != null && first.GetType() == second.GetType() && first.Id == second.Id);
        }

        private void SetRowBackground(int row, Brush brush)
        {
            var border = _labelGrid.Children.OfType<Border>().FirstOrDefault(b => Grid.GetRow(b) == row);
            if (border != null)
            {
                border.Background = brush;
            }
        }
    }
}
