/*
 * Lays out order card view models as pages of cards in a WPF grid and shows one page at a time.
 * RefreshPages clears everything and rebuilds the page named by the display view model's
 * CurrentPageIndex. To do that, InitializeDimensions measures how many rows fit in a cell and how
 * many cells fit on a page, SetOrderCardPositions gives every row a cell number across the whole
 * collection and every card its pages, and CreateVisiblePage builds the page, card, content and
 * row controls for that page. A card whose rows overflow a cell widens into the next page column,
 * or continues in a new card on the next page row. Applying the template, assigning a new
 * ItemsSource, resizing and changing CurrentPageIndex all trigger a rebuild, and PagesConstructed
 * tells the display view model when a rebuild ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Pos.Common.Mvvm.Dispatcher;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.CustomControls
{
    /// <summary>
    /// Pages are added to the Grid named PART_MainGrid in the template; until it is found,
    /// RefreshPages does nothing.
    /// </summary>
    [TemplatePart (Name = "PART_MainGrid", Type = typeof (Grid))]
    public class OrderCardGridControl : Control
    {
        #region Fields

        /// <summary>
        /// ColumnCount and RowCount set the grid of cells on one page and both default to 1;
        /// RefreshPages does nothing while either is 0.
        /// </summary>
        public static readonly DependencyProperty ColumnCountProperty;
        public static readonly DependencyProperty RowCountProperty;
        /// <summary>
        /// Only assigning a new collection triggers a rebuild, through ItemsSourcePropertyChanged.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty;
        public static readonly DependencyProperty PageIndexProperty;

        /// <summary>
        /// Every card control built, including the one used for measuring, so that ClearControls
        /// can dispose it.
        /// </summary>
        private readonly List<OrderCardControl> _orderCardControls = new List<OrderCardControl>();
        /// <summary>
        /// Set once the cell dimensions have been measured; OnSizeChanged clears it so the next
        /// rebuild measures again.
        /// </summary>
        private bool _initialized;
        private Grid _mainGrid;
        /// <summary>
        /// Cells on one page, RowCount times ColumnCount, and at least 1.
        /// </summary>
        private int _maxCellsPerPage;
        /// <summary>
        /// Order rows that fit in one cell, as reported by a templated content control, and at
        /// least 1.
        /// </summary>
        private int _maxRowsPerCell;
        /// <summary>
        /// Taken from the DataContext in OnApplyTemplate; it supplies CurrentPageIndex and Show and
        /// receives PagesConstructed.
        /// </summary>
        private IOrderCardDisplayViewModel _orderCardDisplayViewModel;

        #endregion //Fields

        #region Properties

        public int ColumnCount
        {
            get => (int) GetValue (ColumnCountProperty);
            set => SetValue (ColumnCountProperty, value);
        }

        public ObservableCollection<IOrderCardViewModel> ItemsSource
        {
            get => (ObservableCollection<IOrderCardViewModel>) GetValue (ItemsSourceProperty);
            set => SetValue (ItemsSourceProperty, value);
        }

        public int PageIndex
        {
            get => (int) GetValue (PageIndexProperty);
            set => SetValue (PageIndexProperty, value);
        }

        public int RowCount
        {
            get => (int) GetValue (RowCountProperty);
            set => SetValue (RowCountProperty, value);
        }

        #endregion //Properties

        #region Events

        /// <summary>
        /// Raised at the end of each CreateVisiblePage that gets past its first check;
        /// OnApplyTemplate wires it to the display view model's OnOrderCardPagesBuilt.
        /// </summary>
        private event EventHandler PagesConstructed;

        #endregion //Events

        #region Constructors

        static OrderCardGridControl ()
        {
            ColumnCountProperty = DependencyProperty.Register (
                nameof (ColumnCount),
                typeof (int),
                typeof (OrderCardGridControl),
                new PropertyMetadata (1)
                );

            RowCountProperty = DependencyProperty.Register (
                nameof (RowCount),
                typeof (int),
                typeof (OrderCardGridControl),
                new PropertyMetadata (1)
                );

            ItemsSourceProperty = DependencyProperty.Register (
                nameof (ItemsSource),
                typeof (ObservableCollection<IOrderCardViewModel>),
                typeof (OrderCardGridControl),
                new FrameworkPropertyMetadata (
                    null,
                    ItemsSourcePropertyChanged
                    )
                );

            PageIndexProperty = DependencyProperty.Register (
                nameof (PageIndex),
                typeof (int),
                typeof (OrderCardGridControl),
                new PropertyMetadata (
                    0
                    )
                );

            // Makes the control take its default style, and so its template, from the style keyed
            // to this type.
            DefaultStyleKeyProperty.OverrideMetadata (
                typeof (OrderCardGridControl),
                new FrameworkPropertyMetadata (typeof (OrderCardGridControl))
                );
        }

        #endregion //Constructors

        #region Methods

        /// <summary>
        /// Disposes the tracked cards and removes every page from the main grid; callers reach it
        /// only after RefreshPages has checked that _mainGrid is set.
        /// </summary>
        private void ClearControls ()
        {
            foreach (var orderCardControl in _orderCardControls)
            {
                orderCardControl.Dispose ();
            }

            _orderCardControls.Clear ();
            _mainGrid.Children.Clear ();
        }

        private OrderCardControl CreateNewCardControl (OrderCardPageControl pageControl,
            IOrderCardViewModel cardViewModel, int pageRow, int pageColumn)
        {
            var returnValue = new OrderCardControl
            {
                DataContext = cardViewModel
            };

            // Bindings are set while the card is still detached; its template is applied as soon
            // as it joins the page, so the card is built before content controls go into it.
            returnValue.SetCustomBindings ();

            pageControl.MainGrid.Children.Add (returnValue);
            returnValue.ApplyTemplate ();
            Grid.SetRow (returnValue, pageRow);
            Grid.SetColumn (returnValue, pageColumn);
            returnValue.StartingColumnIndex = pageColumn;
            returnValue.StartingRowIndex = pageRow;

            _orderCardControls.Add (returnValue);

            return returnValue;
        }

        private void CreateNewCardRowControl (IOrderCardRowViewModel rowViewModel,
            OrderCardControl cardControl, int rowIndex, int columnIndex)
        {
            // The row goes into the content control at child index columnIndex of the card's
            // ContentGrid; this works because SetOrderCardContentControl adds content controls in
            // column order, so child N sits in column N.
            var rowControl = new OrderCardRowControl
            {
                DataContext = rowViewModel
            };

            ((OrderCardContentControl) cardControl.ContentGrid.Children[columnIndex]).OrderItemsGrid.Children.Add (rowControl);
            Grid.SetRow (rowControl, rowIndex);

            // The order matters: the bindings supply the foreground brush, OnApplyTemplate caches
            // the text blocks and view model, and SetBlinkingAnimation needs all of them.
            rowControl.SetCustomBindings ();
            rowControl.ApplyTemplate ();
            rowControl.SetBlinkingAnimation ();
        }

        private OrderCardPageControl CreateNewPageControl (int pageIndex)
        {
            // RowCount and ColumnCount are copied before ApplyTemplate because the page builds its
            // row and column definitions from them when its template is applied.
            var returnValue = new OrderCardPageControl
            {
                PageIndex = pageIndex,
                RowCount = RowCount,
                ColumnCount = ColumnCount
            };

            _mainGrid.Children.Add (returnValue);
            returnValue.ApplyTemplate ();
            // Bindings are set after the page joins _mainGrid, so the DataContext it binds to is
            // the one it inherits there.
            returnValue.SetCustomBindings ();

            return returnValue;
        }

        private OrderCardContentControl CreateOrderCardContentControl (IOrderCardViewModel orderCardViewModel)
        {
            // Only the DataContext is set here; SetOrderCardContentControl places the control,
            // binds it and applies its template.
            var returnValue = new OrderCardContentControl
            {
                DataContext = orderCardViewModel
            };

            return returnValue;
        }

        private void CreateVisiblePage ()
        {
            // The && binds first, so the method stops on a null source, or on an empty one before
            // the first measurement, because InitializeDimensions needs ItemsSource[0]. An empty
            // source after that still clears the grid, builds an empty page and raises
            // PagesConstructed.
            if (ItemsSource == null || ItemsSource.Count == 0 && !_initialized)
            {
                return;
            }

            InitializeDimensions ();
            // Positions are recomputed on every rebuild, so cell and page numbers follow the
            // current collection and dimensions.
            SetOrderCardPositions ();

            var currentPageIndex = _orderCardDisplayViewModel.CurrentPageIndex;

            // Pages count from 1: with 4 cells per page, page 1 covers cells 1 to 4 and page 2
            // covers cells 5 to 8.
            var startingCellIndex = (_maxCellsPerPage * (currentPageIndex - 1)) + 1;
            var endingCellIndex = _maxCellsPerPage * currentPageIndex;

            // pageRow and pageColumn track the next free cell on the page and carry over from one
            // card to the next.
            var pageRow = 0;
            var pageColumn = 0;
            var pageControl = CreateNewPageControl (currentPageIndex);

            // A card is built only if SetOrderCardPositions listed this page in its PageIndices; a
            // card spanning pages shows only the rows whose cells fall on this page.
            foreach (var orderCardViewModel in from x in ItemsSource where x.PageIndices.Contains (currentPageIndex) select x)
            {
                var cardControl = CreateNewCardControl (pageControl, orderCardViewModel, pageRow, pageColumn);

                var contentControl = CreateOrderCardContentControl (orderCardViewModel);
                SetOrderCardContentControl (cardControl, contentControl);
                SetOrderCardContentRowDefinitions (contentControl, _maxRowsPerCell);

                // Counts this card's rows that land on this page; the countdown below uses it to
                // find the card's last row here.
                var numberOfRows = orderCardViewModel.OrderCardRows.Count (
                    row => row.CellIndex >= startingCellIndex && row.CellIndex <= endingCellIndex);
                // rowIndex is the grid row inside the current content column, and columnIndex is
                // the content column inside the card.
                var rowIndex = 0;
                var columnIndex = 0;

                foreach (var rowViewModel in from row in orderCardViewModel.OrderCardRows
                    where row.CellIndex >= startingCellIndex && row.CellIndex <= endingCellIndex
                    select row)
                {
                    // With double spacing, each Item row after the first in a column is pushed one
                    // grid row down, leaving a blank row above it; rowIndex can then pass
                    // _maxRowsPerCell, which the branch below treats as full.
                    if (rowViewModel.RowType == Interfaces.Enums.RowType.Item && rowIndex != 0 && orderCardViewModel.IsDoubleSpacedRows)
                    {
                        rowIndex++;
                    }

                    if (rowIndex < _maxRowsPerCell)
                    {
                        CreateNewCardRowControl (rowViewModel, cardControl, rowIndex, columnIndex);
                        rowIndex++;
                    }
                    else if (rowIndex >= _maxRowsPerCell)
                    {
                        // When a full cell has a free page column to its right, the same card
                        // widens by one page column and gets a new content column. For example,
                        // with ColumnCount 3 and 5 rows per cell, a 12-row card starting in column
                        // 0 fills content columns 0, 1 and 2 with 5, 5 and 2 rows.
                        if (pageColumn < ColumnCount - 1)
                        {
                            pageColumn++;
                            rowIndex = 0;

                            IncrementCardControlColumnDefinition (cardControl, ref columnIndex);

                            contentControl = CreateOrderCardContentControl (orderCardViewModel);
                            SetOrderCardContentControl (cardControl, contentControl);
                            SetOrderCardContentRowDefinitions (contentControl, _maxRowsPerCell);

                            CreateNewCardRowControl (rowViewModel, cardControl, rowIndex, columnIndex);
                            rowIndex++;
                        }
                        else
                        {
                            // With no free column and no free page row left, the rest of this
                            // card's rows are not placed on this page.
                            if (pageRow >= RowCount - 1)
                            {
                                break;
                            }

                            // Otherwise the card continues in a new card control for the same view
                            // model, at column 0 of the next page row.
                            rowIndex = 0;
                            columnIndex = 0;
                            pageColumn = 0;
                            pageRow++;

                            cardControl = CreateNewCardControl (pageControl, orderCardViewModel, pageRow, pageColumn);
                            contentControl = CreateOrderCardContentControl (orderCardViewModel);
                            SetOrderCardContentControl (cardControl, contentControl);
                            SetOrderCardContentRowDefinitions (contentControl, _maxRowsPerCell);

                            CreateNewCardRowControl (rowViewModel, cardControl, rowIndex, columnIndex);
                            rowIndex++;
                        }
                    }

                    // This counts down over the card's rows on this page, which are the rows the
                    // loop visits.
                    numberOfRows--;

                    // After the card's last row on this page, the next card starts one cell
                    // further on, wrapping to the next page row after the last column. This
                    // matches SetOrderCardPositions, which starts each card in a new cell.
                    if (numberOfRows == 0)
                    {
                        if (pageColumn < ColumnCount - 1)
                        {
                            pageColumn++;
                        }
                        else
                        {
                            if (pageRow >= RowCount - 1)
                            {
                                break;
                            }

                            pageColumn = 0;
                            pageRow++;
                        }
                    }
                }
            }

            // Raised even when no card was built.
            RaisePagesConstructed ();
        }

        private void IncrementCardControlColumnDefinition (OrderCardControl cardControl, ref int columnIndex)
        {
            // The card's span, its column definitions and the caller's columnIndex grow together,
            // so the next content control, added at ContentGrid.Children.Count, lands in the
            // column that columnIndex names.
            cardControl.IncrementColumnSpan ();
            cardControl.AddColumnDefinition ();
            columnIndex++;
        }

        private void InitializeDimensions ()
        {
            if (!_initialized)
            {
                // Zeroing both makes the checks below measure again whenever the control is
                // uninitialized.
                _maxRowsPerCell = 0;
                _maxCellsPerPage = 0;

                if (_maxRowsPerCell <= 0)
                {
                    // A throwaway page, card and content control for the first item let the
                    // templated content control report how many rows fit. ItemsSource[0] exists
                    // because CreateVisiblePage stops on an empty source before the first
                    // measurement.
                    var pageControl = CreateNewPageControl (_orderCardDisplayViewModel.CurrentPageIndex);
                    var cardControl = CreateNewCardControl (pageControl, ItemsSource[0], 0, 0);
                    var contentControl = CreateOrderCardContentControl (ItemsSource[0]);
                    SetOrderCardContentControl (cardControl, contentControl);

                    _maxRowsPerCell = contentControl.GetMaxRowsPerCell ();
                    if (_maxRowsPerCell <= 0)
                    {
                        _maxRowsPerCell = 1;
                    }
                }

                if (_maxCellsPerPage <= 0)
                {
                    // For example, RowCount 2 and ColumnCount 3 give 6 cells per page.
                    _maxCellsPerPage = RowCount * ColumnCount;
                    if (_maxCellsPerPage <= 0)
                    {
                        _maxCellsPerPage = 1;
                    }
                }
            }

            // This also removes the measuring controls, and it disposes the measuring card because
            // CreateNewCardControl tracked it.
            ClearControls ();
            _initialized = true;
        }

        /// <summary>
        /// Takes the grid of the template and the display view model of the DataContext: its page
        /// changes redraw the grid, and it is told when the pages are built.
        /// </summary>
        public override void OnApplyTemplate ()
        {
            base.OnApplyTemplate ();
            // FindName gives null when the part is missing, which leaves _mainGrid null and makes
            // RefreshPages do nothing.
            _mainGrid = (Grid) Template.FindName ("PART_MainGrid", this);
            _orderCardDisplayViewModel = DataContext as IOrderCardDisplayViewModel;
            if (_orderCardDisplayViewModel != null)
            {
                // Removing each handler before adding it keeps a single subscription when the
                // template is applied more than once.
                _orderCardDisplayViewModel.PropertyChanged -= OrderCardDisplayViewModelOnPropertyChanged;
                _orderCardDisplayViewModel.PropertyChanged += OrderCardDisplayViewModelOnPropertyChanged;
                PagesConstructed -= _orderCardDisplayViewModel.OnOrderCardPagesBuilt;
                PagesConstructed += _orderCardDisplayViewModel.OnOrderCardPagesBuilt;
            }

            SizeChanged -= OnSizeChanged;
            SizeChanged += OnSizeChanged;
            RefreshPages ();
        }

        private static void ItemsSourcePropertyChanged (DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (OrderCardGridControl) d;
            // Before the template is applied there is no grid. ApplyTemplate then runs
            // OnApplyTemplate, which calls RefreshPages itself, so returning here avoids a second
            // rebuild.
            if (control._mainGrid == null)
            {
                control.ApplyTemplate ();
                return;
            }

            control.RefreshPages ();
        }

        private void OnSizeChanged (object sender, SizeChangedEventArgs e)
        {
            if (_orderCardDisplayViewModel != null)
            {
                // A new size can change how many rows fit in a cell, so _initialized is cleared to
                // make this rebuild measure again.
                _initialized = false;
                RefreshPages ();
            }
        }

        private void OrderCardDisplayViewModelOnPropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            // Only page changes cause a rebuild here, and the measured dimensions are kept.
            if (Equals (e.PropertyName, nameof (IOrderCardDisplayViewModel.CurrentPageIndex)))
            {
                RefreshPages ();
            }
        }

        private void RaisePagesConstructed ()
        {
            PagesConstructed?.Invoke (this, EventArgs.Empty);
        }

        public void RefreshPages ()
        {
            // Nothing is built without a view model, while Show is false, before the template is
            // applied, or when there are no rows or columns.
            if (_orderCardDisplayViewModel == null || !_orderCardDisplayViewModel.Show || _mainGrid == null ||
                RowCount == 0 || ColumnCount == 0)
            {
                return;
            }

            // Clearing and rebuilding happen together in one DispatcherService.Invoke call.
            DispatcherService.Invoke (
                () =>
                {
                    ClearControls ();
                    CreateVisiblePage ();
                }
            );
        }

        private void SetOrderCardContentControl (OrderCardControl cardControl, OrderCardContentControl contentControl)
        {
            // The new content control takes the column equal to the number of content controls
            // already in the card: the first goes to column 0, the next to column 1, and so on.
            var columnIndex = cardControl.ContentGrid.Children.Count;
            cardControl.ContentGrid.Children.Add (contentControl);
            Grid.SetColumn (contentControl, columnIndex);

            // As with cards and rows, bindings are set before the template is applied.
            contentControl.SetCustomBindings ();
            contentControl.ApplyTemplate ();
        }

        private void SetOrderCardContentRowDefinitions (OrderCardContentControl contentControl, int numberOfRows)
        {
            // Always called with _maxRowsPerCell, so the row indices 0 to _maxRowsPerCell - 1 that
            // CreateVisiblePage uses exist.
            for (var i = 0; i < numberOfRows; i++)
            {
                contentControl.AddRowDefinition ();
            }
        }

        private void SetOrderCardPositions ()
        {
            // cellIndex counts cells across the whole collection from 1, and each row is stamped
            // with the cell it falls in.
            var cellIndex = 1;
            foreach (var orderCardViewModel in ItemsSource)
            {
                // The page of the cell where the card starts is ceil(cell / cells per page); with
                // 4 cells per page, cell 5 is on page 2.
                var pageIndices = new HashSet<int>
                {
                    (int) Math.Ceiling (cellIndex / (double) _maxCellsPerPage)
                };
                var numberOfRows = 0;
                foreach (var rowViewModel in orderCardViewModel.OrderCardRows)
                {
                    numberOfRows++;
                    // A row that would overfill the cell moves to the next cell and becomes its
                    // first row. Example: with 3 rows per cell and 4 cells per page, a 5-row card
                    // starting at cell 1 puts rows 1 to 3 in cell 1 and rows 4 and 5 in cell 2. A
                    // following 7-row card then fills cells 3, 4 and 5, so its pages are 1 and 2.
                    if (numberOfRows > _maxRowsPerCell)
                    {
                        cellIndex++;
                        numberOfRows = 1;

                        pageIndices.Add ((int) Math.Ceiling (cellIndex / (double) _maxCellsPerPage));
                    }

                    rowViewModel.CellIndex = cellIndex;
                    // With double spacing, every row that is not a Modifier takes an extra slot in
                    // the count.
                    if (orderCardViewModel.IsDoubleSpacedRows && rowViewModel.RowType != Interfaces.Enums.RowType.Modifier)
                    {
                        numberOfRows++;
                    }
                }

                // Page numbers from an earlier layout are dropped, and the HashSet keeps each page
                // once.
                orderCardViewModel.PageIndices.Clear ();
                foreach (var pageIndex in pageIndices)
                {
                    orderCardViewModel.PageIndices.Add (pageIndex);
                }

                // Each card starts in a fresh cell, even if the last one had room.
                cellIndex++;
            }
        }

        #endregion //Methods
    }
}
