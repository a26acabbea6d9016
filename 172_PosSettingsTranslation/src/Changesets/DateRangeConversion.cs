/*
 * Reshapes a parent item's date data between two flat properties on the parent and one child
 * target item that holds an edit item with Start and End properties, in the direction chosen at
 * construction. Execute acts only on items that are a ParentItem and dispatches on the direction
 * flag. Folding removes the two named properties from the parent and wraps their values in a new
 * target child. Unfolding removes every matching target child, moves its Start and End properties
 * back onto the parent under the configured names, and normalizes their date text through
 * ValueConverter. The base receives a null path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pos.Settings.Changes;
using Pos.Settings.Changes.Conversion;

namespace Pos.Settings.Translation.Changesets
{
    /// <summary>
    /// Represents conversion of date range from one single property to start and end properties (and vice versa).
    /// </summary>
    internal class DateRangeConversion: ChangesetConversion
    {
        #region Fields

        /// <summary>
        /// Names the child target item, not a property; it is used both to find nested items and to
        /// create them.
        /// </summary>
        private readonly string _dateRangePropertyName;
        private readonly string _endDatePropertyName;
        private readonly string _startDatePropertyName;
        /// <summary>
        /// Fixed for the instance: true folds start and end into the nested item, false unfolds it.
        /// </summary>
        private readonly bool _toDateRange;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DateRangeConversion"/> class.
        /// </summary>
        /// <param name="startDatePropertyName">Name of the start date property.</param>
        /// <param name="endDatePropertyName">Name of the end date property.</param>
        /// <param name="dateRangePropertyName">Name of the date range property.</param>
        /// <param name="toDateRange">if set to <c>true</c> [convert end and start date to date range].</param>
        public DateRangeConversion(string startDatePropertyName, string endDatePropertyName, string dateRangePropertyName, bool toDateRange)
            : base(null)
        {
            _startDatePropertyName = startDatePropertyName;
            _endDatePropertyName = endDatePropertyName;
            _dateRangePropertyName = dateRangePropertyName;
            _toDateRange = toDateRange;
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// Executes the conversion logic on the specified item in the specified context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="context">The context.</param>
        public override void Execute(Changes.Item item, ChangesetConverterContext context)
        {
            // Items that cannot hold both properties and children are left unchanged rather than
            // rejected.
            var parent = item as ParentItem;

            if (parent == null)
            {
                return;
            }

            if (_toDateRange)
            {
                ConvertToDateRange(parent);
            }
            else
            {
                ConvertFromDateRange(parent);
            }
        }

        private void ConvertFromDateRange(ParentItem parentItem)
        {
            // ToList takes a snapshot so that removing from Children inside the loop does not
            // change the sequence being enumerated.
            var dateRangeItems = parentItem.Children.OfType<TargetItem>()
                .Where(i => i.Name == _dateRangePropertyName).ToList();

            foreach (var dateRangeItem in dateRangeItems)
            {
                parentItem.Children.Remove(dateRangeItem);

                // SingleOrDefault throws if the target has more than one child; a target with no
                // child or a non-propertied child is still removed, and its data is dropped by the
                // continue.
                var propItem = dateRangeItem.Children.SingleOrDefault() as PropertiedItem;

                if (propItem == null || propItem.Properties.Count == 0)
                {
                    continue;
                }

                // The same property objects are renamed and moved, not copied; any name other than
                // Start or End throws after the target is already removed and earlier properties
                // already moved.
                foreach (var prop in propItem.Properties)
                {
                    if (prop.Name == "Start")
                    {
                        prop.Name = _startDatePropertyName;
                        parentItem.Properties.Add(prop);
                    }
                    else if (prop.Name == "End")
                    {
                        prop.Name = _endDatePropertyName;
                        parentItem.Properties.Add(prop);
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }

                    // Runs after the Add, but the parent holds the same object, so it sees the
                    // normalized value.
                    prop.Value = GetDateValue(prop.Value);
                }
            }
        }

        private void ConvertToDateRange(ParentItem parentItem)
        {
            // SingleOrDefault throws if the parent has two properties with the same configured
            // name.
            var startProp = parentItem.Properties.SingleOrDefault(i => i.Name == _startDatePropertyName);
            var endProp = parentItem.Properties.SingleOrDefault(i => i.Name == _endDatePropertyName);

            // With neither property present no target is created, so a parent without dates gains
            // no empty nested item.
            if (startProp == null && endProp == null)
            {
                return;
            }

            // Builds the shape ConvertFromDateRange expects: one target holding one edit item
            // whose properties are Start and/or End.
            var dateRangeItem = new TargetItem(_dateRangePropertyName);
            var editItem = new EditItem(new Properties());

            dateRangeItem.Children.Add(editItem);

            if (startProp != null)
            {
                // Values pass through unchanged in this direction; only the one present property
                // is carried if the other is missing.
                editItem.Properties.Add(new Property("Start", startProp.Value));
                parentItem.Properties.Remove(startProp);
            }

            if (endProp != null)
            {
                editItem.Properties.Add(new Property("End", endProp.Value));
                parentItem.Properties.Remove(endProp);
            }

            parentItem.Children.Add(dateRangeItem);
        }

        /// <summary>
        /// Null or empty text passes through; otherwise a date-only year-month-day value is tried
        /// first, then the same with a time and zone suffix.
        /// </summary>
        private string GetDateValue(string dateTimeValue)
        {
            if (string.IsNullOrEmpty(dateTimeValue))
            {
                return dateTimeValue;
            }

            // The first parse failure is swallowed so that the second format gets a chance.
            try
            {
                return ValueConverter.ToString(
                    DateTime.ParseExact(
                        dateTimeValue,
                        "yyyy'-'MM'-'dd",
                        DateTimeFormatInfo.InvariantInfo));
            }
            catch
            {
            }

            try
            {
                return ValueConverter.ToString(
                    DateTime.ParseExact(
                        dateTimeValue,
                        "yyyy'-'MM'-'dd HH':'mm':'ssK",
                        DateTimeFormatInfo.InvariantInfo));
            }
            catch (Exception ex)
            {
                // Text matching neither format is reported with the second parse error as the
                // inner exception.
                throw new ArgumentException(string.Format("Unable to parse DateTime from '{0}'", dateTimeValue), ex);
            }
        }

        #endregion
    }
}
