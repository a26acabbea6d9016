/*
 * Shows the modifiers of one order item as a paged list of fixed-height text rows in a WPF user
 * control, styled and sized from a PanelModOrder. Whenever the label grid changes size, it
 * rebuilds one selection Border and three TextBlocks per row, then works out which grid rows each
 * top-level modifier and its nested modifiers occupy on each page. ShowCurrentPage ties the parts
 * together: it can rebuild that page layout, then clears every row, builds each visible item's
 * text lines, writes them into the rows and records which rows belong to which modifier. Clicking
 * a row toggles that modifier in a selection list that survives paging and is cleared by Update.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Syrator;
using Syrator.Windows;
using Pos.State.Ordering;

namespace Pos.Windows.Controls
{
	public partial class UIModOrderList : BaseUserControl, IUIControl
	{
		#region Properties

		public UIPanel ParentPanel { get; set; }

		public PanelModOrder SourceControl { get; set; }

		private OrderItemBase m_item;

		/// <summary>
		/// Setting the item only changes the header text; the list is not rebuilt until Update is
		/// called. The setter reads Description, so it expects a non-null item.
		/// </summary>
		public OrderItemBase CurrentItem
		{
			get { return m_item; }
			set
			{
				m_item = value;
				m_txbOrderName.Text = m_item.Description;
			}
		}

		private class PageMapping
		{
			public OrderItemModifier Item { get; set; }
			public Dictionary<int, List<int>> PageMap = new Dictionary<int, List<int>>();
			public Dictionary<int, List<string>> RenderMap = new Dictionary<int, List<string>>();
		}

		/// <summary>
		/// Maps a page index to the modifiers visible on it; a modifier whose lines cross a page
		/// break is listed on every page it reaches. ShowCurrentPage builds the keys upward from 0.
		/// </summary>
		private Dictionary<int, List<PageMapping>> _pages = new Dictionary<int, List<PageMapping>>();
		private int _currentPage;

		private Dictionary<OrderItemState, SolidColorBrush> _itemBrushes = new Dictionary<OrderItemState, SolidColorBrush>();
		/// <summary>
		/// Frozen brush painted on the row Borders of selected modifiers.
		/// </summary>
		private SolidColorBrush _selectedBrush;

		/// <summary>
		/// Selected modifiers in click order; kept across page changes and re-applied to the
		/// visible rows each time a page is shown.
		/// </summary>
		private List<OrderItemModifier> _selectedItems = new List<OrderItemModifier>();
		/// <summary>
		/// Covers only the page on screen: maps each displayed modifier to the grid row indexes it
		/// was written to, so a clicked row can be turned back into a modifier.
		/// </summary>
		private Dictionary<OrderItemModifier, List<int>> _itemRowMappings = new Dictionary<OrderItemModifier, List<int>>();

		/// <summary>
		/// Writes the new width through to SourceControl as a short, dropping any fraction, e.g.
		/// 120.7 becomes 120. Requires SourceControl to be set.
		/// </summary>
		public double Width
		{
			get { return base.Width; }
			set
			{
				base.Width = value;
				SourceControl.Width = (short)Width;
				
			}
		}

		/// <summary>
		/// Same write-through as Width: the value is truncated to a short for SourceControl.
		/// </summary>
		public double Height
		{
			get { return base.Height; }
			set
			{
				base.Height = value;
				SourceControl.Height = (short)Height;
			}
		}

		/// <summary>
		/// Reads and writes only SourceControl.Left; the canvas position is taken from it once, in
		/// BindVisualAttributes.
		/// </summary>
		public short Left
		{
			get { return SourceControl.Left; }
			set { SourceControl.Left = value; }
		}

		public short Top
		{
			get { return SourceControl.Top; }
			set { SourceControl.Top = value; }
		}

		/// <summary>
		/// Builds a new brush from SourceControl.TextColor on each read.
		/// </summary>
		public SolidColorBrush CustomFontColor
		{
			get { return new SolidColorBrush(SourceControl.TextColor.ToColor().ConvertColor()); }
		}

		/// <summary>
		/// Resolves the font from its name string through FontFamilyConverter.
		/// </summary>
		public System.Windows.Media.FontFamily CustomFontFamily
		{
			get
			{
				var fontConverter = new System.Windows.Media.FontFamilyConverter();
				return (System.Windows.Media.FontFamily)fontConverter.ConvertFromString(SourceControl.Font.Name);
			}
		}

		public double CustomFontSize
		{
			get { return SourceControl.Font.Size; }
		}

		public OrderListStyleType OrderListStyle
		{
			get { return SourceControl.StyleType; }
		}

		#endregion Properties

		#region Constructors

		/// <summary>
		/// SourceControl must be assigned before BindVisualAttributes reads it. InitializeComponent
		/// must also run first, so that the named XAML elements such as _header and _labelGrid
		/// exist. DataContext is the control itself, so bindings resolve against its own
		/// properties.
		/// </summary>
		public UIModOrderList(PanelModOrder panelOrder)
		{
			this.DataContext = this;
			this.SourceControl = panelOrder;
			InitializeComponent();
			BindVisualAttributes();
		}

		/// <summary>
		/// Copies size, canvas position, selection color and list style from SourceControl; does
		/// nothing when there is no SourceControl.
		/// </summary>
		private void BindVisualAttributes()
		{
			if (this.SourceControl == null)
				return;
			this.Width = this.SourceControl.Width;
			this.Height = this.SourceControl.Height;
			// Canvas.Left and Canvas.Top are attached properties, so they only place the control
			// when its parent is a Canvas.
			this.SetValue(Canvas.LeftProperty, (double)this.SourceControl.Left);
			this.SetValue(Canvas.TopProperty, (double)this.SourceControl.Top);
			_selectedBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(SourceControl.SelectedItemColor.A, SourceControl.SelectedItemColor.R, SourceControl.SelectedItemColor.G, SourceControl.SelectedItemColor.B));
			// A frozen brush is read-only, so this one instance can be shared by every row Border.
			_selectedBrush.Freeze();
            ApplyOrderListStyle();

			// Subscribed last; the first size change builds the rows and pages.
			this._labelGrid.SizeChanged += LabelGrid_SizeChanged;
		}

        /// <summary>
        /// The background brush keeps the configured alpha, while the border brush uses the same
        /// RGB fully opaque. Gradient and GradientNoBorders differ only in the list area, which
        /// gets either the gradient or the plain background. Style values other than the four
        /// handled here leave the elements as the XAML defines them.
        /// </summary>
        private void ApplyOrderListStyle()
        {
            var backgroundBrushColor = new SolidColorBrush(System.Windows.Media.Color.FromArgb(SourceControl.BackgroundColor.A, SourceControl.BackgroundColor.R, SourceControl.BackgroundColor.G, SourceControl.BackgroundColor.B));
            backgroundBrushColor.Freeze();
            var borderBrushColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(SourceControl.BackgroundColor.R, SourceControl.BackgroundColor.G, SourceControl.BackgroundColor.B));
            borderBrushColor.Freeze();
            
            if(OrderListStyle == OrderListStyleType.Gradient || OrderListStyle == OrderListStyleType.GradientNoBorders)
            {
                this.ApplyGradientStyle(borderBrushColor, backgroundBrushColor, this._header);
                this.ApplyGradientStyle(borderBrushColor, backgroundBrushColor, this._scrollDown);
                this.ApplyGradientStyle(borderBrushColor, backgroundBrushColor, this._scrollUp);
                if (OrderListStyle == OrderListStyleType.Gradient)
                {
                    this.ApplyGradientStyle(borderBrushColor, backgroundBrushColor, this._listGrid);
                }
                else
                {
                    this._listGrid.Background = backgroundBrushColor;
                }
            }
            else if(OrderListStyle == OrderListStyleType.Shaded)
            {
                this.ApplyShadedStyle(borderBrushColor, backgroundBrushColor, this._header);
                this.ApplyShadedStyle(borderBrushColor, backgroundBrushColor, this._scrollDown);
                this.ApplyShadedStyle(borderBrushColor, backgroundBrushColor, this._scrollUp);
                this.ApplyShadedStyle(borderBrushColor, backgroundBrushColor, this._listGrid);
            }
            else if(OrderListStyle == OrderListStyleType.Flat)
            {
                this._header.BorderBrush = borderBrushColor;
                this._header.Background = backgroundBrushColor;

                this._listGrid.Background = backgroundBrushColor;
                this._listGridBorder.BorderBrush = borderBrushColor;
                this._listGridBorder.BorderThickness = new Thickness(2, 0, 2, 0);

                this._header.BorderThickness = new Thickness(2, 2, 2, 1);

                this._scrollDown.BorderThickness = new Thickness(2, 1, 2, 0);
                // The scroll buttons are filled with the opaque border color rather than the
                // background, which may be translucent.
                this._scrollDown.Background = borderBrushColor;
                this._scrollDown.BorderBrush = borderBrushColor;

                this._scrollUp.BorderThickness = new Thickness(2, 0, 2, 1);
                this._scrollUp.Background = borderBrushColor;
                this._scrollUp.BorderBrush = borderBrushColor;
            }
        }

        /// <summary>
        /// Paints a vertical gradient of the background color, from a brighter top (factor 1.3) to
        /// a darker bottom (factor 0.8); the border keeps the plain opaque brush. Both values are
        /// set through SetValue, so the same method can be applied to the header, buttons and grid
        /// alike.
        /// </summary>
        private void ApplyGradientStyle(SolidColorBrush borderBrush, SolidColorBrush backgroundBrush, UIElement element)
        {
            var gradientBrush = new LinearGradientBrush();
            gradientBrush.StartPoint = new Point(0.5, 0);
            gradientBrush.EndPoint = new Point(0.5, 1);
            var backgroundColor = System.Drawing.Color.FromArgb(backgroundBrush.Color.A,
                backgroundBrush.Color.R,
                backgroundBrush.Color.G,
                backgroundBrush.Color.B);
            var startGradientColor = backgroundColor.ModifyBrightness(1.3);
            var endGradientColor = backgroundColor.ModifyBrightness(.8);
            gradientBrush.GradientStops.Add(new GradientStop(startGradientColor.ConvertColor(), 0));
            gradientBrush.GradientStops.Add(new GradientStop(endGradientColor.ConvertColor(), 1));
            gradientBrush.Freeze();
            element.SetValue(Control.BorderBrushProperty, borderBrush);
            element.SetValue(Control.BackgroundProperty, gradientBrush);
        }

        /// <summary>
        /// Lightness from RGBtoHSL is scaled and truncated to a short: by 1.25 for the border color
        /// and by 0.75 for the darker ring. For example, L 80 gives 100 and 60.
        /// </summary>
        private void ApplyShadedStyle(SolidColorBrush borderBrush, SolidColorBrush backgroundBrush, UIElement element)
        {
            var color = backgroundBrush.Color.RGBtoHSL();
            color.L = (short)(color.L*1.25);
            var radialClrStart = color.HSLtoRGB();
            var backgroundBrushColor = new SolidColorBrush(radialClrStart);
            backgroundBrushColor.Freeze();
            element.SetValue(Control.BorderBrushProperty, backgroundBrushColor);

            color = backgroundBrush.Color.RGBtoHSL();
            color.L = (short)(color.L*0.75);
            var radialClrEnd = color.HSLtoRGB();

            // Center and origin sit slightly below the bottom edge (y about 1.05), so the rings
            // show as arcs. The base color is at offsets 0 and 1, and the darker color spans 0.4
            // to 0.65.
            var radialBrush = new RadialGradientBrush();
            radialBrush.RadiusX = 1.05605;
            radialBrush.RadiusY = 1;
            radialBrush.Center = new Point(0.495396, 1.05418);
            radialBrush.GradientOrigin = new Point(0.495396, 1.05418);
            radialBrush.GradientStops = new GradientStopCollection();
            radialBrush.GradientStops.Add(new GradientStop(radialClrEnd, 0.4));
            radialBrush.GradientStops.Add(new GradientStop(radialClrEnd, 0.65));
            radialBrush.GradientStops.Add(new GradientStop(backgroundBrush.Color, 0));
            radialBrush.GradientStops.Add(new GradientStop(backgroundBrush.Color, 1));
            radialBrush.Freeze();
            element.SetValue(Control.BackgroundProperty, radialBrush);
        }

		/// <summary>
		/// Total line count for a collection of modifiers, recursing through
		/// CalculateModifierHeight.
		/// </summary>
		private int CalculateModifiersHeight(OrderItemModifiers modifiers)
		{
			int height = 0;
			if (modifiers.Count > 0)
			{
				foreach (OrderItemModifier mod in modifiers)
				{
					height += CalculateModifierHeight(mod);
				}
			}
			return height;
		}

		/// <summary>
		/// One line for the modifier plus one for each nested modifier at any depth. For example, a
		/// modifier with two children, one of which has its own child, needs 1 + 1 + 2 = 4 lines.
		/// Nested modifiers are counted whatever their Deleted flag. The count equals the number of
		/// lines the render map methods produce for the same modifier.
		/// </summary>
		private int CalculateModifierHeight(OrderItemModifier mod)
		{
			int height = 1;
			if (mod.Modifiers.Count > 0)
			{
				height += CalculateModifiersHeight(mod.Modifiers);
			}

			return height;
		}

		/// <summary>
		/// Removes the selection background from every row; expects each row to hold the Border
		/// built in LabelGrid_SizeChanged.
		/// </summary>
		private void ClearSelectionState()
		{
			for (int row = 0; row < _labelGrid.RowDefinitions.Count; row++)
			{
				_labelGrid.Children.OfType<Border>().Where(t => Grid.GetRow(t) == row).FirstOrDefault().Background = null;
			}
		}

		/// <summary>
		/// Empties the three text cells of one row; expects the cells LabelGrid_SizeChanged creates
		/// for it.
		/// </summary>
		private void ClearUnusedSlots(int row)
		{
			_labelGrid.Children.OfType<TextBlock>().Where(t => Grid.GetRow(t) == row && Grid.GetColumn(t) == 0).FirstOrDefault().Text = string.Empty;
			_labelGrid.Children.OfType<TextBlock>().Where(t => Grid.GetRow(t) == row && Grid.GetColumn(t) == 1).FirstOrDefault().Text = string.Empty;
			_labelGrid.Children.OfType<TextBlock>().Where(t => Grid.GetRow(t) == row && Grid.GetColumn(t) == 2).FirstOrDefault().Text = string.Empty;
		}

		private void CreateModifiersRenderMap(ref int row, OrderItemModifiers modifiers, PageMapping pageMap)
		{
			foreach (OrderItemModifier mod in modifiers)
			{
				CreateModifierRenderMap(ref row, mod, pageMap);
			}
		}

		private void CreateModifierRenderMap(PageMapping pageMap)
		{
			var mod = pageMap.Item;

			int row = 0;
			pageMap.RenderMap[row] = new List<string>();
			pageMap.RenderMap[row].Add(DataHelper.GetFullDescription(mod, false));
			pageMap.RenderMap[row].Add(mod.Price > 0 ? mod.Price.ToString("C") : string.Empty);

			row++;

			if (mod.Modifiers.Count > 0)
			{
				CreateModifiersRenderMap(ref row, mod.Modifiers, pageMap);
			}
		}

		/// <summary>
		/// Indents by three spaces per Level, so a Level 2 modifier starts with six spaces.
		/// Advances row past its own line before its children, so the line order matches the order
		/// of rows in PageMap.
		/// </summary>
		private void CreateModifierRenderMap(ref int row, OrderItemModifier modifier, PageMapping pageMap)
		{
			string indention = string.Empty;
			for (int i = 0; i < modifier.Level; i++)
			{
				indention += "   ";
			}

			pageMap.RenderMap[row] = new List<string>();
			pageMap.RenderMap[row].Add(indention + DataHelper.GetFullDescription(modifier, false));
			pageMap.RenderMap[row].Add(modifier.Price > 0 ? modifier.Price.ToString("C") : string.Empty);
			row++;

			if (modifier.Modifiers.Count > 0)
			{
				CreateModifiersRenderMap(ref row, modifier.Modifiers, pageMap);
			}
		}

		/// <summary>
		/// Returns a new collection in selection order; adding to it or removing from it leaves the
		/// control's own selection list unchanged.
		/// </summary>
		public OrderItemModifiers GetSelectedItems()
		{
			OrderItemModifiers ret = new OrderItemModifiers();
			foreach (OrderItemModifier mod in _selectedItems)
			{
				ret.Add(mod);
			}
			return ret;
		}

		/// <summary>
		/// Rebuilds every row whenever the grid resizes; the earlier cells and their handlers go
		/// with the cleared children.
		/// </summary>
		private void LabelGrid_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			_labelGrid.Children.Clear();
			_labelGrid.RowDefinitions.Clear();

			TextBlock txtMeasure = new TextBlock();
			txtMeasure.FontFamily = CustomFontFamily;
			txtMeasure.FontSize = CustomFontSize;
			txtMeasure.Text = "OrderItemy";
			txtMeasure.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

			// The sample text's height plus 8 gives the row height, and the row count is rounded
			// down. For example, a 17-unit line gives 25-unit rows, and a 200-high grid holds 8
			// rows.
			double rowHeight = txtMeasure.DesiredSize.Height + 8;

			int rows = (int)(_labelGrid.ActualHeight / rowHeight);
			for (int row = 0; row < rows; row++)
			{
				_labelGrid.RowDefinitions.Add(new RowDefinition());
				// The Border is added before the row's TextBlocks, so it draws beneath them; its
				// background serves as the selection highlight across all three columns.
				Border b = new Border();
				b.SetValue(Grid.RowProperty, row);
				b.SetValue(Grid.ColumnSpanProperty, 3);
				b.BorderThickness = new Thickness(0);
				_labelGrid.Children.Add(b);

				TextBlock txbDescription = new TextBlock();
				txbDescription.Margin = new Thickness(5, 0, 0, 0);
				txbDescription.Padding = new Thickness(0, 5, 0, 5);
				txbDescription.FontFamily = CustomFontFamily;
				txbDescription.FontSize = CustomFontSize;
				txbDescription.SetValue(Grid.ColumnProperty, 0);
				txbDescription.SetValue(Grid.RowProperty, row);
				txbDescription.PreviewMouseLeftButtonDown += TextBlock_PreviewMouseLeftButtonDown;
				_labelGrid.Children.Add(txbDescription);

				TextBlock txbMode = new TextBlock();
				txbMode.Padding = new Thickness(0, 5, 0, 5);
				txbMode.FontFamily = CustomFontFamily;
				txbMode.FontSize = CustomFontSize;
				txbMode.SetValue(Grid.ColumnProperty, 1);
				txbMode.SetValue(Grid.RowProperty, row);
				txbMode.PreviewMouseLeftButtonDown += TextBlock_PreviewMouseLeftButtonDown;
				_labelGrid.Children.Add(txbMode);

				TextBlock txbPrice = new TextBlock();
				txbPrice.Padding = new Thickness(0, 5, 0, 5);
				txbPrice.Margin = new Thickness(0, 0, 5, 0);
				txbPrice.TextAlignment = TextAlignment.Right;
				txbPrice.FontFamily = CustomFontFamily;
				txbPrice.FontSize = CustomFontSize;
				txbPrice.SetValue(Grid.ColumnProperty, 2);
				txbPrice.SetValue(Grid.RowProperty, row);
				txbPrice.PreviewMouseLeftButtonDown += TextBlock_PreviewMouseLeftButtonDown;
				_labelGrid.Children.Add(txbPrice);
			}

			// The row count may have changed, so pages are recomputed. The current page index is
			// kept, and ShowCurrentPage walks it back if that page no longer exists.
			ShowCurrentPage(false, true);
		}

		private void RenderItem(ref int row, PageMapping pageMap)
		{
			if (!pageMap.PageMap.ContainsKey(_currentPage))
			{
				return;
			}

			List<int> rows = pageMap.PageMap[_currentPage];

			int currentRenderRow = 0;
			foreach (int r in pageMap.PageMap.Keys.Where(k => k < _currentPage))
			{
				currentRenderRow += pageMap.PageMap[r].Count;
			}

			var brush = SourceControl.TextColor.ToSolidColorBrush();

			foreach (int currentRow in rows)
			{
				// Entries built by the render map methods hold two strings, description and price.
				// The description then spans columns 0 and 1 and the price goes to column 2; a
				// three-string entry would fill the middle column separately.
				bool renderFullWidth = pageMap.RenderMap[currentRenderRow].Count == 2;
				TextBlock txbDescription = _labelGrid.Children.OfType<TextBlock>().Where(t => Grid.GetRow(t) == currentRow && Grid.GetColumn(t) == 0).FirstOrDefault();
				if (txbDescription != null)
				{
					txbDescription.Foreground = brush;
					txbDescription.Text = pageMap.RenderMap[currentRenderRow][0];
					if (renderFullWidth)
					{
						txbDescription.SetValue(Grid.ColumnSpanProperty, 2);
					}
					else
					{
						TextBlock txbMode = _labelGrid.Children.OfType<TextBlock>().Where(t => Grid.GetRow(t) == currentRow && Grid.GetColumn(t) == 1).FirstOrDefault();
						txbMode.Foreground = brush;
						txbMode.Text = pageMap.RenderMap[currentRenderRow][1];
					}

					TextBlock txbPrice = _labelGrid.Children.OfType<TextBlock>().Where(t => Grid.GetRow(t) == currentRow && Grid.GetColumn(t) == 2).FirstOrDefault();
					txbPrice.Foreground = brush;
					txbPrice.Text = renderFullWidth ? pageMap.RenderMap[currentRenderRow][1] : pageMap.RenderMap[currentRenderRow][2];

					row++;
					currentRenderRow++;
				}
			}
		}

		/// <summary>
		/// Overrides the button states ShowCurrentPage set. Up is disabled on page 0, and down is
		/// enabled because a following page now exists.
		/// </summary>
		private void ScrollUpClick(object sender, EventArgs e)
		{
			_currentPage--;
			ShowCurrentPage();
			if (_currentPage == 0)
			{
				_scrollUp.IsEnabled = false;
			}
			_scrollDown.IsEnabled = true;
		}

		/// <summary>
		/// Down is disabled once the index reaches the last page key.
		/// </summary>
		private void ScrollDownClick(object sender, EventArgs e)
		{
			_currentPage++;
			ShowCurrentPage();
			if (_currentPage == (_pages.Keys.Count) - 1)
			{
				_scrollDown.IsEnabled = false;
			}
			_scrollUp.IsEnabled = true;
		}

		private void ShowCurrentPage()
		{
			ShowCurrentPage(false, false);
		}

		/// <summary>
		/// calculatePages rebuilds _pages from the current item's modifiers. scrollToEnd then shows
		/// the last page that calculation reached; without calculatePages, page stays 0. Highlights
		/// are cleared first and then re-applied to the rows of selected modifiers that appear on
		/// the shown page.
		/// </summary>
		private void ShowCurrentPage(bool scrollToEnd, bool calculatePages)
		{
			int row = 0;
			int page = 0;
			int startRow = 0;
			ClearSelectionState();

			if (calculatePages)
			{
				_pages.Clear();

				// Requires CurrentItem to be set. Deleted top-level modifiers get no rows.
				foreach (OrderItemModifier mod in m_item.Modifiers)
				{
					if (!mod.Deleted)
					{
						int modHeight = CalculateModifierHeight(mod);

						PageMapping pageMap = new PageMapping();
						pageMap.Item = mod;

						// Places the item's first lines from startRow down to the last grid row of
						// the current page.
						for (int modRow = startRow; modRow < startRow + modHeight; modRow++)
						{
							if (modRow >= _labelGrid.RowDefinitions.Count)
							{
								// the remaining lines of the item continue on the following pages
								break;
							}

							if (!pageMap.PageMap.ContainsKey(page))
							{
								pageMap.PageMap[page] = new List<int>();
							}
							pageMap.PageMap[page].Add(modRow);
						}

						if (!_pages.ContainsKey(page))
						{
							_pages[page] = new List<PageMapping>();
						}
						_pages[page].Add(pageMap);

						// Example with 5 grid rows: an item of 2 lines takes rows 0-1, and
						// startRow becomes 2. A following item of 4 lines takes rows 2-4 on page
						// 0, leaving spaceLeft 1, so its last line goes to row 0 of page 1, and
						// the next item starts at row 1. When an item ends exactly on the last
						// row, spaceLeft is 0 and the next item starts a new page.
						if (startRow + modHeight >= _labelGrid.RowDefinitions.Count)
						{
							// the modifier breaks the page
							// record the number of lines used for the current item on the next page
							int spaceLeft = (startRow + modHeight) - _labelGrid.RowDefinitions.Count;

							// start a new page
							startRow = 0;
							page++;

							//store the remaining lines from the page break in pagemap
							if (spaceLeft > 0)
							{
								int rowCount = 0;
								// Each time a page fills, the item is listed on that page and
								// counting restarts at row 0 of the next one. For example, 5
								// remaining lines on a 3-row grid take rows 0-2 on one page and
								// rows 0-1 on the next.
								for (int i = 0; i < spaceLeft; i++)
								{
									if (rowCount >= _labelGrid.RowDefinitions.Count)
									{
										// when the item is longer than one page break the current line across several pages
										if (!_pages.ContainsKey(page))
										{
											_pages[page] = new List<PageMapping>();
										}
										_pages[page].Add(pageMap);
										// start a new page
										rowCount = 0;
										page++;
									}

									if (!pageMap.PageMap.ContainsKey(page))
									{
										pageMap.PageMap[page] = new List<int>();
									}

									pageMap.PageMap[page].Add(rowCount);
									rowCount++;
								}
								if (!_pages.ContainsKey(page))
								{
									_pages[page] = new List<PageMapping>();
								}
								_pages[page].Add(pageMap);

								// A completely filled last page sends the next item to row 0 of a
								// new page.
								if (rowCount >= _labelGrid.RowDefinitions.Count)
								{
									startRow = 0;
									page++;
								}
								else
								{
									startRow += rowCount;
								}
							}
						}
						else
						{
							startRow += modHeight;
						}
					}
				}
			}

			// All rows are blanked first, so rows not reached by the page's items show nothing.
			for (int itemRow = 0; itemRow < _labelGrid.RowDefinitions.Count; itemRow++)
			{
				ClearUnusedSlots(itemRow);
			}

			if (_pages.Count > 0)
			{
				List<PageMapping> pageMapClipList = null;

				if (scrollToEnd)
				{
					// When the final item ended exactly on the last row, page is one past the last
					// page here, so it walks back to the last page that exists.
					while (!_pages.ContainsKey(page) && page > 0)
					{
						page--;
					}
					pageMapClipList = _pages[page];
					_currentPage = page;
				}
				else if (_pages.ContainsKey(_currentPage))
				{
					pageMapClipList = _pages[_currentPage];
				}
				else
				{
					// find the previous page on which the current page would usually appear
					// this mainly fixes the issues where the scrollbar dissapears when the page hits the end of the list after adding a modifier
					while (!_pages.ContainsKey(_currentPage) && _currentPage >= 0)
					{
						_currentPage--;
					}
					// If no page at or below the old index exists, the index ends at -1: nothing
					// is drawn and scroll up stays disabled.
					if (_currentPage >= 0)
					{
						pageMapClipList = _pages[_currentPage];
					}
				}

				if (pageMapClipList != null)
				{
					_itemRowMappings.Clear();
					foreach (PageMapping pageMap in pageMapClipList)
					{
						_itemRowMappings[pageMap.Item] = new List<int>();
						// The rows RenderItem advances over, from rowCount up to row, become this
						// item's clickable rows. Row counts lines in display order from 0, which
						// matches the grid rows because each page's items fill it from row 0
						// without gaps.
						int rowCount = row;
						CreateModifierRenderMap(pageMap);
						RenderItem(ref row, pageMap);
						for (int i = rowCount; i < row; i++)
						{
							_itemRowMappings[pageMap.Item].Add(i);
						}

						if (_selectedItems.Contains(pageMap.Item))
						{
							UpdateSelectionState(_itemRowMappings[pageMap.Item], true);
						}
					}
				}
			}

			// Down needs a page after the current index; up needs any page before it.
			_scrollDown.IsEnabled = _pages.Count > 0 && _currentPage < _pages.Count - 1;
			_scrollUp.IsEnabled = _currentPage > 0;
		}

		/// <summary>
		/// Toggles the modifier that owns the clicked row and repaints all of that modifier's rows
		/// on the page; a click on a row no item uses changes nothing. Either way, the click is
		/// marked handled, so later handlers on its route that ignore handled events do not process
		/// it.
		/// </summary>
		private void TextBlock_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			TextBlock txbText = sender as TextBlock;
			if(txbText != null)
			{
				int row = (int)txbText.GetValue(Grid.RowProperty);
				foreach(KeyValuePair<OrderItemModifier, List<int>> kvp in _itemRowMappings)
				{
					if(kvp.Value.Contains(row))
					{
						if(_selectedItems.Contains(kvp.Key))
						{
							_selectedItems.Remove(kvp.Key);
						}
						else
						{
							_selectedItems.Add(kvp.Key);
						}

						bool selected = _selectedItems.Contains(kvp.Key);
						this.UpdateSelectionState(_itemRowMappings[kvp.Key], selected);

						break;
					}
				}
			}
			e.Handled = true;
		}

		private void UpdateSelectionState(List<int> rows, bool selected)
		{
			foreach(int row in rows)
			{
				var border = _labelGrid.Children.OfType<Border>().Where(t => Grid.GetRow(t) == row).FirstOrDefault();
				border.Background = selected ? _selectedBrush : null;
			}
		}

		/// <summary>
		/// Returns to page 0 and clears the selection, then rebuilds the pages and shows the last
		/// one, so the end of the item's list is displayed. Does nothing while no item is set.
		/// </summary>
		public void Update()
		{
			if (m_item != null)
			{
				_currentPage = 0;
				_selectedItems.Clear();
				ShowCurrentPage(true, true);
				base.OnPropertyChanged("CurrentItem");
			}
		}

		#endregion Methods
	}
}
