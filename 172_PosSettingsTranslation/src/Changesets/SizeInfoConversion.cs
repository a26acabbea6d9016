/*
 * Reshapes a parent item's size data between flat height and width properties and one child target
 * item that holds an edit item with Height and Width properties, in the direction chosen at
 * construction. Execute acts only on ParentItem instances and dispatches on the direction flag.
 * Folding moves the two values into a new target child, and unfolding removes each matching target
 * and moves its properties back onto the parent. Unlike the date range conversion, values are
 * never reformatted in either direction.
 */
using System;
using System.Linq;
using Pos.Settings.Changes;
using Pos.Settings.Changes.Conversion;

namespace Pos.Settings.Translation.Changesets
{
    /// <summary>
    /// Represents conversion of size infos from one single property to height and width properties (and vice versa).
    /// </summary>
    internal class SizeInfoConversion: ChangesetConversion
    {
        #region Fields

        /// <summary>
        /// The parent-level name that maps to the nested Height property.
        /// </summary>
        private readonly string _heightDatePropertyName;
        private readonly string _sizeInfoPropertyName;
        private readonly bool _toSizeInfo;
        private readonly string _widthPropertyName;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="SizeInfoConversion"/> class.
        /// </summary>
        /// <param name="heightPropertyName">Name of the height property.</param>
        /// <param name="widthPropertyName">Name of the width property.</param>
        /// <param name="sizeInfoPropertyName">Name of the size info property.</param>
        /// <param name="toSizeInfo">if set to <c>true</c> [convert height and width to size info].</param>
        public SizeInfoConversion(string heightPropertyName, string widthPropertyName, string sizeInfoPropertyName, bool toSizeInfo)
            : base(null)
        {
            _heightDatePropertyName = heightPropertyName;
            _widthPropertyName = widthPropertyName;
            _sizeInfoPropertyName = sizeInfoPropertyName;
            _toSizeInfo = toSizeInfo;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Executes the translation logic on the specified item within the specified context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="context">The context.</param>
        public override void Execute(Changes.Item item, ChangesetConverterContext context)
        {
            // Items that are not a ParentItem are ignored.
            var parent = item as ParentItem;

            if (parent == null)
            {
                return;
            }

            if (_toSizeInfo)
            {
                ConvertToSizeInfo(parent);
            }
            else
            {
                ConvertFromSizeInfo(parent);
            }
        }

        private void ConvertFromSizeInfo(ParentItem parentItem)
        {
            // ToList snapshots the matches so that removal inside the loop does not disturb
            // enumeration.
            var sizeInfoItems = parentItem.Children.OfType<TargetItem>()
                .Where(i => i.Name == _sizeInfoPropertyName).ToList();

            foreach (var sizeInfoItem in sizeInfoItems)
            {
                parentItem.Children.Remove(sizeInfoItem);

                // SingleOrDefault throws on more than one child; an empty or non-propertied target
                // is removed with its data discarded.
                var propItem = sizeInfoItem.Children.SingleOrDefault() as PropertiedItem;

                if (propItem == null || propItem.Properties.Count == 0)
                {
                    continue;
                }

                // Property objects are renamed and moved as they are; any other name throws after
                // the target has already been removed.
                foreach (var prop in propItem.Properties)
                {
                    if (prop.Name == "Height")
                    {
                        prop.Name = _heightDatePropertyName;
                        parentItem.Properties.Add(prop);
                    }
                    else if (prop.Name == "Width")
                    {
                        prop.Name = _widthPropertyName;
                        parentItem.Properties.Add(prop);
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
            }
        }

        private void ConvertToSizeInfo(ParentItem parentItem)
        {
            // SingleOrDefault throws on duplicate names; startProp holds the height property.
            var startProp = parentItem.Properties.SingleOrDefault(i => i.Name == _heightDatePropertyName);
            var widthProp = parentItem.Properties.SingleOrDefault(i => i.Name == _widthPropertyName);

            // With neither property present, no empty target is added.
            if (startProp == null && widthProp == null)
            {
                return;
            }

            // Builds the target and edit item shape that ConvertFromSizeInfo reads back.
            var dateRangeItem = new TargetItem(_sizeInfoPropertyName);
            var editItem = new EditItem(new Properties());

            dateRangeItem.Children.Add(editItem);

            if (startProp != null)
            {
                // Example: height "100" and width "50" leave the parent and reappear as Height
                // "100" and Width "50" in the edit item; the reverse conversion restores the
                // original names.
                editItem.Properties.Add(new Property("Height", startProp.Value));
                parentItem.Properties.Remove(startProp);
            }

            if (widthProp != null)
            {
                editItem.Properties.Add(new Property("Width", widthProp.Value));
                parentItem.Properties.Remove(widthProp);
            }

            // The new target is appended after any existing children.
            parentItem.Children.Add(dateRangeItem);
        }
        #endregion
    }
}
