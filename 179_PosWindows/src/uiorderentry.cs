/*
 * Base for rows in an order list: it holds the order object in the Entry dependency property and
 * the owning list in OrderList. Any change of Entry, whether made in code or through a binding,
 * runs the virtual Update so that a derived row can refresh itself. ItemColor asks the list's
 * BrushHolder for a brush that matches an item's state, and falls back to white for other entries.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Syrator.Windows;
using Pos.State.Ordering;

namespace Pos.Windows
{
    public class UIOrderEntry : BaseUserControl
    {
        public int Index;
        public bool IsSeparator { get; set; }
        

        /// <summary>
        /// WPF raises OnEntryChanged only when the new value differs from the old one, so assigning
        /// the same object again does not re-run Update.
        /// </summary>
        public static readonly DependencyProperty EntryProperty = DependencyProperty.Register(
        "Entry",
        typeof(ObjectBaseInt32),
        typeof(UIOrderEntry),
        new FrameworkPropertyMetadata(
               null,
               FrameworkPropertyMetadataOptions.AffectsRender,
               new PropertyChangedCallback(OnEntryChanged)
            ));

        private static void OnEntryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((UIOrderEntry)d).Update();
        }

        public ObjectBaseInt32 Entry
        {
            get { return (ObjectBaseInt32)GetValue(EntryProperty); }
            set 
            { 
                SetValue(EntryProperty, value);
                // Update runs from the property-changed callback, so bindings and SetValue
                // calls on EntryProperty refresh the row as well.
            }
        }
        
        /// <summary>
        /// OrderList is registered without a callback, so changing it alone does not re-run Update.
        /// </summary>
        public static readonly DependencyProperty OrderListProperty = DependencyProperty.Register(
        "OrderList",
        typeof(UIOrderList),
        typeof(UIOrderEntry),
        new FrameworkPropertyMetadata(
               null,
               FrameworkPropertyMetadataOptions.AffectsRender,
               null
            ));

        public UIOrderList OrderList { get { return (UIOrderList)GetValue(OrderListProperty); } set { SetValue(OrderListProperty, value); } }
        public enum SeparatorType { Discount, Payment }
        public SeparatorType SepType { get; set; }



        protected virtual void Update()
        {
        }

        public static readonly DependencyProperty ItemColorProperty = DependencyProperty.Register(
        "ItemColor",
        typeof(SolidColorBrush),
        typeof(SolidColorBrush),
        new FrameworkPropertyMetadata(
               null,
               FrameworkPropertyMetadataOptions.AffectsRender,
               null
            ));

        /// <summary>
        /// ItemColor is computed on each read and is not backed by ItemColorProperty. For an
        /// OrderItem it reads OrderList.BrushHolder, so OrderList must be set first.
        /// </summary>
        public SolidColorBrush ItemColor
        {
            get
            {
                var item = Entry as OrderItem;
                if (item != null)
                {
                    return OrderList.BrushHolder.GetColorBrushByItemState(item);
                }
                else
                {
                    return Brushes.White;
                }
            }
            
        }
    }
}
