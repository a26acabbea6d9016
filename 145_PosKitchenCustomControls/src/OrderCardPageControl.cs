/*
 * Shows one page of order cards. It is a templated control whose PART_MainGrid gets RowCount rows
 * and ColumnCount columns when the template is applied. Its PageVisibility follows the
 * DataContext's CurrentPageIndex through PageIndexToVisibilityConverter.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Pos.Common.Mvvm.Helpers;
using Pos.Kitchen.CustomControls.Converters;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.CustomControls
{
    [TemplatePart (Name = "PART_MainGrid", Type = typeof (Grid))]
    public class OrderCardPageControl : Control
    {
        #region Fields

        public static readonly DependencyProperty ItemsSourceProperty;
        public static readonly DependencyProperty PageVisibilityProperty;

        #endregion //Fields

        #region Properties

        /// <summary>
        /// These plain properties are read only in OnApplyTemplate, so they shape the grid only if
        /// set before the template is applied.
        /// </summary>
        public int ColumnCount { get; set; }

        public ObservableCollection<IOrderCardViewModel> ItemsSource
        {
            get => (ObservableCollection<IOrderCardViewModel>) GetValue (ItemsSourceProperty);
            set => SetValue (ItemsSourceProperty, value);
        }

        /// <summary>
        /// Null until the template is applied; OrderCardGridControl adds card controls to it as
        /// children.
        /// </summary>
        public Grid MainGrid { get; private set; }

        public int PageIndex { get; set; }

        public Visibility PageVisibility
        {
            get => (Visibility) GetValue (PageVisibilityProperty);
            set => SetValue (PageVisibilityProperty, value);
        }

        public int RowCount { get; set; }

        #endregion //Properties

        #region Constructors

        static OrderCardPageControl ()
        {
            ItemsSourceProperty = DependencyProperty.Register (
                nameof (ItemsSource),
                typeof (ObservableCollection<IOrderCardViewModel>),
                typeof (OrderCardPageControl)
                );

            PageVisibilityProperty = DependencyProperty.Register (
                nameof (PageVisibility),
                typeof (Visibility),
                typeof (OrderCardPageControl),
                new PropertyMetadata (
                    Visibility.Visible
                    )
                );

            DefaultStyleKeyProperty.OverrideMetadata (
                typeof (OrderCardPageControl),
                new FrameworkPropertyMetadata (typeof (OrderCardPageControl))
                );
        }

        #endregion //Constructors

        #region Methods

        public override void OnApplyTemplate ()
        {
            base.OnApplyTemplate ();

            MainGrid = (Grid) Template.FindName ("PART_MainGrid", this);

            // Each applied template gets one equal-height row per RowCount and one equal-width
            // column per ColumnCount; zero gives no definitions.
            for (var i = 0; i < RowCount; i++)
            {
                MainGrid.RowDefinitions.Add (new RowDefinition ());
            }

            for (var i = 0; i < ColumnCount; i++)
            {
                MainGrid.ColumnDefinitions.Add (new ColumnDefinition ());
            }
        }

        public void SetCustomBindings ()
        {
            var pageVisibilityConverter = new PageIndexToVisibilityConverter ();

            // The binding source is the DataContext object at call time, so the DataContext must
            // already be in place. The converter receives the page itself as its parameter.
            BindingHelper.SetBindingWithConverter (
                "CurrentPageIndex",
                PageVisibilityProperty,
                DataContext,
                this,
                pageVisibilityConverter,
                converterParameter: this
            );
        }

        #endregion //Methods
    }
}
