/*
 * Groups collection elements by one property value and turns each value that occurs more than once
 * into a validation error. Callers pass every element through Evaluate, then call GenerateErrors
 * once; the two share state only through the grouping dictionaries.
 */
namespace Pos.Settings.Validation {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Pos.Settings.Typing;
    using Pos.Settings.Validation.Messages;

    internal class DuplicateItemTracker<TValueType, TElementType> {
        #region Member Variables

        private readonly IEnumerable<TElementType> _collection;
        private readonly string _propertyName;

        private readonly Dictionary<TValueType, List<TElementType>> _groupings = new Dictionary<TValueType, List<TElementType>>();
        /// <summary>
        /// Holds only values seen twice or more, sharing the list objects stored in _groupings, so
        /// later additions appear here too.
        /// </summary>
        private readonly Dictionary<TValueType, List<TElementType>> _duplicateGroupings = new Dictionary<TValueType, List<TElementType>>();

        #endregion

        #region Construction

        internal DuplicateItemTracker(IEnumerable<TElementType> collection, String propertyName) {
            this._collection = collection;
            this._propertyName = propertyName;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the element under its value; the list is registered as a duplicate exactly once,
        /// when its count reaches 2. For values A, B, A, A only A is registered, holding three
        /// elements. A null value throws, as Dictionary rejects null keys.
        /// </summary>
        internal void Evaluate(TValueType value, TElementType element) {
            List<TElementType> elementsWithValue = null;

            if (!this._groupings.TryGetValue(value, out elementsWithValue)) {
                elementsWithValue = new List<TElementType>();
                this._groupings.Add(value, elementsWithValue);
            }

            elementsWithValue.Add(element);

            if (elementsWithValue.Count == 2) {
                this._duplicateGroupings.Add(value, elementsWithValue);
            }
        }

        internal List<DuplicateValueInCollectionError> GenerateErrors(IEnumerable sourceCollection) {
            List<DuplicateValueInCollectionError> errors = new List<DuplicateValueInCollectionError>();

            // With no duplicates, returns the empty list before any property lookup.
            if (this._duplicateGroupings.Count == 0) {
                return errors;
            }

            // Determine the data type of the property, if possible. Deal with Id property in a special manner since it may not actually exist on
            // the subtype...

            DataType dataType = DataType.None;
            PropertyInfo property;
            Boolean isIdProperty;

            if (this._propertyName == "Id") {
                property = null;
                isIdProperty = true;
            }
            else {
                property = TypeInfoCache.Get(typeof(TElementType)).Properties.SingleOrDefault(i => i.Name == this._propertyName);

                if (property == null) {
                    // Falls back to the runtime type of the first duplicated element, which can
                    // expose a property declared only on a subclass.
                    property = TypeInfoCache.Get(this._duplicateGroupings.Values.First().First().GetType()).Properties.SingleOrDefault(i => i.Name == this._propertyName);
                }

                if (property != null) {
                    dataType = property.DataType;
                }

                // The None test comes first, so property is never dereferenced when no property
                // was found.
                isIdProperty = ((dataType != DataType.None) && (property.IsId == true));
            }

            // Generate errors...more than one duplicate...
            foreach (var pair in this._duplicateGroupings) {
                // One error per duplicated value, not per element.
                DuplicateValueInCollectionError error = (isIdProperty == true)
                    ? new DuplicateIdInCollectionError(sourceCollection, 0, pair.Key, this._propertyName, dataType)
                    : new DuplicateValueInCollectionError(sourceCollection, 0, pair.Key, this._propertyName, dataType);

                errors.Add(error);
            }

            return errors;
        }

        #endregion
    }
}
