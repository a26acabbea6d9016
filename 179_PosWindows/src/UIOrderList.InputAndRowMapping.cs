/*
 * Handles pointer input on the order list: header clicks that may open a loyalty customer summary,
 * rebuilding the label grid's rows when it resizes, paging through order items and order panel
 * buttons, and mapping a clicked text block back to the order item, modifier or promotion it
 * shows. A row click goes from OnTextBlockPreviewMouseLeftButtonDown through the _itemRowMappings
 * lookup, then either through the special-item helpers or through GetSelectedItem and
 * GetSelectedRowMapping, and ends in UpdateSelectionState. All row arithmetic shares _currentPage,
 * _pageSize and each PageMapping's PageMap, RenderMap and SubItemRowMappings. The row text blocks
 * that carry the click handler are created in OnLabelGridSizeChanged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using InStore.SignalR;
using Microsoft.Extensions.Logging;
using Pos.Security;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Persistence;
using Pos.Windows.Controls;
using Pos.Windows.Controls.OrderList;
using Pos.Windows.Models;
using Pos.Windows.Resources;
using Pos.Windows.Service;
using OrderItem = Pos.State.Ordering.OrderItem;

namespace Pos.Windows
{
    public partial class UIOrderList
    {
        public bool IsOrderItemOnCurrentPage( OrderItem orderItem )
        {
            List<PageMapping> orderItemsOnCurrentPage;
            // A page index with no entry in _pages means nothing is shown there, so the item
            // cannot be on it.
            if ( this._pages.TryGetValue( this._currentPage , out orderItemsOnCurrentPage ) == false )
            {
                return false;
            }
            // Items are matched by Id, not by reference, so a different instance of the same order
            // item still counts as present.
            return orderItemsOnCurrentPage.Any( i => i.Item.Id == orderItem.Id );
        }

        private bool IsPageMapValid( PageMapping pageMapping )
        {
            // A mapping counts as valid only when it is non-null and still has grid rows assigned
            // in _itemRowMappings.
            return pageMapping != null && this._itemRowMappings.ContainsKey( pageMapping );
        }

        private void LogDiagnostic( string message )
        {
            // Every diagnostic gets the same prefix and is written at debug level.
            var diagnosticMessage = "OrderList:  " + message;
            this._logger.LogDebug( diagnosticMessage );
        }

        #region public methods
        // passes attribute options to UI element
        public void ReInitialize( PanelOrder panelOrder )
        {
            // The new panel is assigned and then its visual attributes are applied to this control
            // again.
            SourceControl = panelOrder;
            BindVisualAttributes();
        }
        #endregion



        private void OnHeaderPreviewMouseDown( object sender , MouseButtonEventArgs e )
        {
            ClientInterface settings = PosWindowsClient.ClientInterface;
            // Nothing happens unless an order is loaded and has a customer assigned.
            if ( this._order != null && this._order.CustomerAssigned )
            {
                // With PayPal as the external processor and an empty CustomerId, the click is
                // ignored without any message.
                if ( settings.Options.Payment.ExternalPayment.Processor == ExternalProcessorType.PayPal && this._order.CustomerId == Guid.Empty  ) 
                {
                    return;
                }
                // The offline message appears only when there is no data-center connection and the
                // heartbeat is also unhealthy; a healthy heartbeat lets the click continue.
                if ( PosWindowsClient.Instance.PrimaryConnection == null || PosWindowsClient.Instance.PrimaryConnection.IsConnectedToDataCenter == false )
                {
                    if ( HeartbeatService.IsHealthy == false )
                    {
                        PosClientMessageBox.Show( UserMessages.NoInformationWhileOffline );

                        return;
                    }
                }

                // Only the Lps loyalty provider opens a summary window; other providers do nothing
                // here.
                if ( settings.Options.Loyalty.LoyaltyProvider == LoyaltyProvider.Lps )
                {
                    Customer customer = GetOrderCustomer();
                    if ( customer == null )
                    {
                        PosClientMessageBox.Show( UserMessages.NoCustomerInformationAvailable );
                        return;
                    }
                    LoyaltyCustomerSummaryWindow loyaltyCustomerWindow = new LoyaltyCustomerSummaryWindow( customer );
                    // If the window reports that its initialization failed, it is never shown.
                    if ( !loyaltyCustomerWindow.InitializationFailed )
                    {
                        loyaltyCustomerWindow.ShowDialog();
                    }
                }
            }
        }

        private void OnLabelGridSizeChanged( object sender , SizeChangedEventArgs e )
        {
            // Rows and children are rebuilt from scratch on every resize, so the old ones are
            // cleared first.
            _labelGrid.Children.Clear();
            _labelGrid.RowDefinitions.Clear();

            // this is done so we can claculate what the rowheight needs to be.
            TextBlock tester = new TextBlock
            {
                FontFamily = CustomFontFamily,
                FontSize = CustomFontSize ,
                Text = "OrderItemy"
            };
                
            // Measuring with unlimited space gives the sample text's natural height; 8 is added as
            // row spacing.
            tester.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            double rowHeight = tester.DesiredSize.Height + 8;
            // The count is truncated, so a partial row is dropped: a natural height of 20 gives
            // rows of 28, and a 300-high grid gets 300 / 28 = 10.7, so 10 rows.
            int rows = (int)(_labelGrid.ActualHeight / rowHeight);
            for ( int rowIndex = 0 ; rowIndex < rows ; rowIndex++ )
            {
                _labelGrid.RowDefinitions.Add( new RowDefinition() );

                // The border spans all four columns and is added before the text blocks, so the
                // Grid draws it behind them.
                Border background = new Border();
                background.SetValue( Grid.RowProperty , rowIndex );
                background.SetValue( Grid.ColumnSpanProperty , 4 );
                background.BorderThickness = new Thickness( 0 );
                _labelGrid.Children.Add( background );

                // Column 0 holds the name text, two points larger than the other columns and
                // aligned to the bottom of its row.
                TextBlock buttonText = new TextBlock
                {
                    Margin = new Thickness( 0 , 0, 0 , 0 ) ,
                    Padding = new Thickness( 0 , 0 , 0 , 0 ) ,
                    FontFamily = this.CustomFontFamily ,
                    FontSize = CustomFontSize + 2,
                };
                buttonText.SetValue( Grid.ColumnProperty , 0 );
                buttonText.SetValue( Grid.RowProperty , rowIndex );
                // All four text blocks in a row share one click handler, which finds the row it
                // belongs to through Grid.Row.
                buttonText.PreviewMouseLeftButtonDown += OnTextBlockPreviewMouseLeftButtonDown;
                buttonText.VerticalAlignment = VerticalAlignment.Bottom;
                _labelGrid.Children.Add( buttonText );

                TextBlock quantityText = new TextBlock
                {
                    Margin = new Thickness( 5 , 0 , 0 , 0 ) ,
                    Padding = new Thickness( 0 , 5 , 0 , 5 ) ,
                    FontFamily = this.CustomFontFamily ,
                    FontSize = CustomFontSize,
                };
                quantityText.SetValue( Grid.ColumnProperty , 1 );
                quantityText.SetValue( Grid.RowProperty , rowIndex );
                quantityText.PreviewMouseLeftButtonDown += OnTextBlockPreviewMouseLeftButtonDown;
                _labelGrid.Children.Add( quantityText );

                // When this flag is on, each row gets an extra spanning rectangle between the
                // quantity and price blocks, so the number and order of children per row depend on
                // the flag.
                if ( _instoreFeatureFlagService.GetValue( "Register.HighlightUnfulfilledDeferredModifiers" ) )
                {
                    Rectangle redBackground = new Rectangle();
                    redBackground.SetValue( Grid.RowProperty , rowIndex );
                    redBackground.SetValue( Grid.ColumnSpanProperty , 4 );
                    _labelGrid.Children.Add( redBackground );
                }

                TextBlock priceText = new TextBlock
                {
                    Padding = new Thickness( 0 , 5 , 0 , 5 ) ,
                    FontFamily = this.CustomFontFamily ,
                    FontSize = CustomFontSize,
                };
                priceText.SetValue( Grid.ColumnProperty , 2 );
                priceText.SetValue( Grid.RowProperty , rowIndex );
                priceText.PreviewMouseLeftButtonDown += OnTextBlockPreviewMouseLeftButtonDown;
                _labelGrid.Children.Add( priceText );

                TextBlock taxText = new TextBlock
                {
                    Padding = new Thickness( 0 , 5 , 5 , 5 ) ,
                    Margin = new Thickness( 0 , 0, 5 , 0 ) ,
                    TextAlignment = TextAlignment.Right ,
                    FontFamily = CustomFontFamily ,
                    FontSize = CustomFontSize,
                };
                taxText.SetValue( Grid.ColumnProperty , 3 );
                taxText.SetValue( Grid.RowProperty , rowIndex );
                taxText.PreviewMouseLeftButtonDown += OnTextBlockPreviewMouseLeftButtonDown;
                _labelGrid.Children.Add( taxText );
            }

            // The selected items are captured before the page is drawn onto the new text blocks
            // and are then selected again, so the selection survives the rebuild.
            if ( this._order != null )
            {
                OrderItems selectedItems = GetSelectedItems();
                ShowCurrentPage( render: false );
                foreach ( OrderItem selectedItem in selectedItems )
                {
                    SelectOrderItem( selectedItem , true );
                }
            }
        }

        private void OnMainGridPreviewMouseDown( object sender , MouseButtonEventArgs e )
        {
            // The raw mouse event is passed on to anyone subscribed to list clicks.
            OnUIOrderListClicked?.Invoke( this , e );
        }

        private void OnOrderButtonClick( object sender , RoutedEventArgs e )
        {
            UIOrderPanelButton orderPanelButton = sender as UIOrderPanelButton;
            if ( orderPanelButton != null )
            {
                // Clicking the button of the order that is already current does nothing; any other
                // order becomes current.
                if ( orderPanelButton.Order.Id == this.OrderController.GetCurrent().Id )
                {
                    return;
                }
                this.OrderController.SetCurrent( orderPanelButton.Order );
            }
        }

        private void OnOrderListScrollDownClick( object sender , EventArgs e )
        {
            // The page is incremented with no bounds check; the down button is disabled once the
            // last page, index _pages.Keys.Count - 1, is reached.
            ++_currentPage;
            ShowCurrentPage();
            if ( this._currentPage == this._pages.Keys.Count - 1 )
            {
                this._scrollDown.IsEnabled = false;
            }
            this._scrollUp.IsEnabled = true;
        }

        private void OnOrderListScrollUpClick( object sender , EventArgs e )
        {
            // This mirrors scrolling down: the up button is disabled on page 0, and moving up
            // always re-enables down.
            --_currentPage;
            ShowCurrentPage();
            if ( this._currentPage == 0 )
            {
                this._scrollUp.IsEnabled = false;
            }
            this._scrollDown.IsEnabled = true;
        }

        private void OnOrderPanelScrollNext( object sender , EventArgs e )
        {
            // Unlike the item list, order panel paging checks the bounds itself and ignores clicks
            // past the first or last page.
            if ( this._currentOrderPage >= this._orderPanelPages.Keys.Count() - 1 )
            {
                return;
            }
            this._currentOrderPage = ++this._currentOrderPage;
            ShowCurrentOrderPanelPage();
        }

        private void OnOrderPanelScrollPrevious( object sender , EventArgs e )
        {
            if ( this._currentOrderPage <= 0 )
            {
                return;
            }
            this._currentOrderPage = --this._currentOrderPage;
            ShowCurrentOrderPanelPage();
        }

        private ObjectBaseInt32 GetSelectedItem( PageMapping pageMap , int selectedRowIndex , List<int> itemRows )
        {
            // The item counts as starting on this page when this is page 0 or when its PageMap has
            // no rows on the previous page.
            bool isFirstPage = _currentPage == 0 || !pageMap.PageMap.ContainsKey( _currentPage - 1 );

            // if on first page and row selected is the first row, then we are selecting the root item
            // OR modifier selection is disabled which forces all clicks to be treated as selecting the root item
            if ( ( itemRows[ 0 ] == selectedRowIndex && isFirstPage ) || SourceControl.AllowModifierSelection == false )
            {
                return pageMap.RenderMap[ 0 ].Item;
            }
            else if ( SourceControl.AllowModifierSelection == true )
            {
                // For an item continued from earlier pages, rows shown before this page are
                // skipped: with 3 earlier rows and a click on the second row here (index 1),
                // RenderMap[4] is chosen.
                var renderMapSelectionOffset = GetRenderMapSelectionOffset( pageMap , isFirstPage );
                int indexOfRow = itemRows.IndexOf( selectedRowIndex );
                return pageMap.RenderMap[ indexOfRow + renderMapSelectionOffset ].Item;
            }
            else
            {
                return pageMap.Item;
            }
        }

        private int GetRenderMapSelectionOffset( PageMapping pageMap , bool isFirstPage )
        {
            // Row counts are summed for PageMap entries enumerated before the current page's key,
            // so the result depends on entries being in page order; on the first page it stays 0.
            int offsetAmount = 0;
            if ( !isFirstPage )
            {
                foreach ( var page in pageMap.PageMap )
                {
                    if ( page.Key == _currentPage ) break;
                    offsetAmount += page.Value.Count;
                }
            }
            return offsetAmount;
        }

        private int GetPriorPageSubItemCount( PageMapping pageMap )
        {
            int count = 0;
            // Counts this mapping's rows on every earlier page by checking each page index from
            // _currentPage - 1 down to 0; pages with 2 and 3 rows give 5.
            for ( int currentPageTick = _currentPage-1; currentPageTick >= 0; currentPageTick-- )
            {
                if ( pageMap.PageMap.ContainsKey( currentPageTick ) )
                {
                    count += pageMap.PageMap[ currentPageTick ].Count;
                }
            }
            return count;
        }

        private List<PageMapRow> GetSelectedRowMapping( PageMapping pageMap , int selectedRowIndex , List<int> itemRows , ObjectBaseInt32 selectedItem , bool multi )
        {
            // check if the pageMap item is null, if it is no need to continue processing
            if ( pageMap.Item == null )
                return Enumerable.Empty<PageMapRow>().ToList();

            OrderItem pageMapItem = pageMap.Item as OrderItem;
            // check if the selectedItem is being used for a deffered modifier, if it is no need to continue processing
            if ( pageMapItem != null && pageMapItem.DeferredModifiers.Contains( selectedItem ) )
                return Enumerable.Empty<PageMapRow>().ToList();

            // if the item selected is an order item or the pageMap item is an order promotion, then it is treated as selecting the root item
            // OR if modifier selection and multi seleciton are disabled the root item should always be selected.
            if ( selectedItem is OrderItem ||
                 pageMap.Item is OrderPromotion ||
                 ( !MultiSelectionMode && selectedItem is OrderItemModifier ) )
            {
                return ConvertRelativeRowsToPageMappedRows( pageMap );
            }
            else if ( SourceControl.AllowModifierSelection && pageMapItem != null )
            {
                // validate the item was selected by the modifier selection rule
                bool isValidModifierSelect = ModifierSelectValidation( pageMapItem , selectedItem );
                if ( isValidModifierSelect || multi )
                {
                    return ConvertRelativeRowsToPageMappedRows( new List<int>()
                {
                    selectedRowIndex
                } );
                }
                else
                {
                    return Enumerable.Empty<PageMapRow>().ToList();
                }
            }
            else
            {
                return ConvertRelativeRowsToPageMappedRows( pageMap );
            }
        }

        private int GetPageIndexOffset( int rowIndex )
        {
            // Converts an absolute render row into a page index: with _pageSize 10, row 23 gives
            // page 2.
            return (int) Math.Floor( (double) rowIndex / _pageSize );
        }

        /// <summary>
        /// Gets the row as it should exist of the local index if on the first page.
        /// </summary>
        private int GetRelativeRowIndex( int rowIndex , int pageIndex )
        {
            // Subtracts the rows of earlier pages: with _pageSize 10, row 23 on page 2 gives
            // relative row 3.
            return ( _pageSize * pageIndex * -1 ) + rowIndex;
        }

        private ObjectBaseInt32 GetSelectedSpecialItem( PageMapping pageMap , int calculatedRowIndex , List<int> itemRows )
        {
            var item = pageMap.RenderMap[ calculatedRowIndex ].Item;
            // A promotion line on an item stands for an order-level promotion, so the promotion in
            // _order.Promotions with the matching OrderPromotionId is returned in its place.
            if ( item is OrderItemPromotion )
            {
                var promotionOrderItem = item as OrderItemPromotion;
                item = this._order.Promotions.Find( p => p.Id == promotionOrderItem.OrderPromotionId );
            }
            return item;
        }

        private List<PageMapRow> GetSelectedSpecialRowMappings( PageMapping pageMap , ObjectBaseInt32 selectedItem , bool includeComponents = false )
        {
            return GetSpecialRowMappings( pageMap , selectedItem , includeComponents );
        }

        private List<PageMapRow> GetSpecialRowMappings( PageMapping pageMap , ObjectBaseInt32 item , bool includeComponents = false )
        {
            List<PageMapRow> specialPageMaps = new List<PageMapRow>();
            List<int> subItemRows = null;
            // Rows come from every sub-item when components are included, otherwise from the exact
            // key, or else from a key with the same Id when the instance differs.
            if ( includeComponents )
            {
                subItemRows = pageMap.SubItemRowMappings.SelectMany( x => x.Value ).ToList();
            }
            else if ( pageMap.SubItemRowMappings.ContainsKey( item ) )
            {
                subItemRows = pageMap.SubItemRowMappings[ item ];
            }
            else if ( pageMap.SubItemRowMappings.Keys.Any( x => x.Id == item.Id ) )
            {
                subItemRows = pageMap.SubItemRowMappings.First( x => x.Key.Id == item.Id ).Value;
            }

            // An item with no sub-item rows gives an empty list.
            if ( subItemRows == null )
                return specialPageMaps;

            foreach ( var subItemRow in subItemRows )
            {
                // Every row is shifted by the first value of the first PageMap entry and placed
                // relative to that entry's page: with key 1, first value 2, row 9 and _pageSize
                // 10, the row becomes 11, then relative row 1 on page 2.
                var firstPageMap = pageMap.PageMap.FirstOrDefault();
                int priorPageRowsSubItemCount = firstPageMap.Value.FirstOrDefault();
                var calculatedRow = subItemRow + priorPageRowsSubItemCount;
                int pageIndexOffset = GetPageIndexOffset( calculatedRow );
                specialPageMaps.Add( new PageMapRow( GetRelativeRowIndex( calculatedRow , pageIndexOffset ) , pageIndexOffset + firstPageMap.Key ) );
            }
            return specialPageMaps;
        }

        private void OnTextBlockPreviewMouseLeftButtonDown( object sender , MouseButtonEventArgs e )
        {
            var textBlock = sender as TextBlock;
            if ( textBlock != null )
            {
                // The grid row of the clicked block is its absolute row on screen.
                int selectedRowIndex = (int) textBlock.GetValue( Grid.RowProperty );

                // work backwards through the pageMappings to find the pageMapping that belongs to the selected row
                var found = _itemRowMappings.Where( x => x.Value.Contains( selectedRowIndex ) ).Select( x => new KeyValuePair<PageMapping , List<int>>?( x ) ).LastOrDefault();
                if ( found == null )
                    return;

                PageMapping pageMapping = found.Value.Key;
                List<int> itemRows = found.Value.Value;
                if ( pageMapping.IsSpecial )
                {
                    // Turns the screen row into the item's row across all pages: with its rows
                    // starting at 4, a click on row 6, and 5 rows on earlier pages, the index is 6
                    // - 4 + 5 = 7.
                    int calculatedRowIndex = selectedRowIndex - itemRows.First() + GetPriorPageSubItemCount( pageMapping );
                    var selectedItem = GetSelectedSpecialItem( pageMapping , calculatedRowIndex , itemRows );

                    // The parent is the first sub-item whose rows include that index; it is null
                    // when none does.
                    var parentItem = pageMapping.SubItemRowMappings.Where( s => s.Value.Contains( calculatedRowIndex ) ).Select( k => k.Key ).FirstOrDefault();
                    var rows = GetSelectedSpecialRowMappings( pageMapping , parentItem );
                    if ( SourceControl.AllowModifierSelection )
                    {
                        // With modifier selection, only the clicked row stays selected, tied to
                        // the clicked item; otherwise all of the parent's rows are selected with
                        // the parent.
                        rows.RemoveAll( i => i.RowIndex != selectedRowIndex );
                        UpdateSelectionState( rows , selectedItem , updateLabel: true , showDimmed: true );
                    }
                    else
                    {
                        UpdateSelectionState( rows , parentItem , updateLabel: true , showDimmed: true );
                    }
                }
                else
                {
                    var selectedItem = GetSelectedItem( pageMapping , selectedRowIndex , itemRows );
                    // When no item resolves, the method returns before marking the event handled,
                    // so the event keeps routing.
                    if ( selectedItem == null )
                    {
                        return;
                    }
                    var rowMap = GetSelectedRowMapping( pageMapping , selectedRowIndex , itemRows , selectedItem, SourceControl.AllowMultiSelectionMode );
                    if ( SourceControl.AllowModifierSelection )
                    {
                        if ( MultiSelectionMode )
                        {
                            // In multi-selection mode, only the clicked row is kept and deferred
                            // modifiers are ignored when the selection is updated.
                            UpdateSelectionState( rowMap.Where( x => x.RowIndex == selectedRowIndex ).ToList() , selectedItem , updateLabel: true , showDimmed: true , ignoreDeferredModifiers: true );
                        }
                        else
                        {
                            UpdateSelectionState( rowMap.Where( x => x.RowIndex == selectedRowIndex ).ToList() , selectedItem , updateLabel: true , showDimmed: true );
                        }
                    }
                    else
                    {
                        // Without modifier selection, every row that GetSelectedRowMapping
                        // returned is selected together.
                        UpdateSelectionState( rowMap , selectedItem , updateLabel: true , showDimmed: true );
                    }
                    // The controller is notified only on this path; special mappings update the
                    // selection without this call.
                    Pos.Windows.OrderController.SelectionChanged();
                }
            }
            // Handling the event stops the click from routing further once a selection has been
            // processed.
            e.Handled = true;
        }
    }
}
