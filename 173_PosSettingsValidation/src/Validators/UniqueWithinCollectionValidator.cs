/*
 * Builds validators that report elements of a collection sharing the same value for one or two
 * selected properties. Create takes property lambdas, derives each property name with
 * ExpressionHelper, and compiles each lambda once per element type and name into a shared static
 * cache. It then returns a generic subclass. Validate clears earlier messages, casts the setting
 * to a sequence, applies the optional filter and drops deleted keyed objects. ValidateCore then
 * feeds non-null values to DuplicateItemTracker instances and copies their errors into Messages.
 * An instance keeps only its last collection and messages, so each call replaces the previous
 * results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Annotations;
using Pos.Settings.Validation.Messages;
using Pos.Utilities;

namespace Pos.Settings.Validation.Validators
{
    public abstract class UniqueWithinCollectionValidator : INodeSettingsValidator
    {
        /// <summary>
        /// Holds the messages of the most recent Validate call only, because Validate clears this
        /// list at its start.
        /// </summary>
        private System.Collections.Generic.List<ValidationMessage> _messages = new System.Collections.Generic.List<ValidationMessage>();

        /// <summary>
        /// Static, so it is shared by every validator and thread. It is keyed first by element
        /// type, then by property name, and holds compiled delegates typed as object. All access
        /// happens under a lock on this dictionary.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, object>> _expressionCache = new Dictionary<Type, Dictionary<string, object>>();

        protected UniqueWithinCollectionValidator()
        {
        }

        public abstract bool Validate(object setting);

        /// <summary>
        /// Validate returns the negation of this, so any added message means the collection failed.
        /// </summary>
        protected bool HasMessages
        {
            get { return _messages.Count > 0; }
        }

        public IEnumerable<ValidationMessage> Messages
        {
            get { return _messages; }
        }

        protected void AddValidationMessage(ValidationMessage message)
        {
            _messages.Add(message);
        }

        protected void ClearMessages()
        {
            _messages.Clear();
        }

        /// <summary>
        /// Lambdas with the same element type and the same derived name share one entry. The first
        /// delegate compiled for a key is returned to every later caller, and later expressions
        /// with that name are not compiled.
        /// </summary>
        private static Func<TElementType, TValue> GetOrCreateGetValueDelegate<TElementType, TValue>(string propertyName, Expression<Func<TElementType, TValue>> getValueExpression)
        {
            var type = typeof(TElementType);
            object lambda = null;
            lock (_expressionCache)
            {
                Dictionary<string, object> cache = null;
                if (!_expressionCache.TryGetValue(type, out cache))
                {
                    cache = new Dictionary<string, object>();
                    _expressionCache.Add(type, cache);
                }

                if (!cache.TryGetValue(propertyName, out lambda))
                {
                    // Compilation runs inside the lock, so concurrent callers for any key wait
                    // until it finishes.
                    lambda = getValueExpression.Compile();
                    cache.Add(propertyName, lambda);
                }
            }
            return (Func<TElementType, TValue>)lambda;
        }

        /// <summary>
        /// listFilter, when given, narrows the elements checked before deleted ones are removed.
        /// For example, Create((ItemSize i) =&gt; i.Size) returns a validator over ItemSize
        /// sequences that reports repeated Size values.
        /// </summary>
        public static UniqueWithinCollectionValidator Create<TElementType, T1>([NotNull] Expression<Func<TElementType, T1>> getValueExpression, Func<TElementType, bool> listFilter = null)
        {
            var propertyName = ExpressionHelper.GetName(getValueExpression);
            var getterDelegate = GetOrCreateGetValueDelegate(propertyName, getValueExpression);
            return new UniqueWithinCollectionValidator<TElementType, T1>(getterDelegate, propertyName, listFilter);
        }

        /// <summary>
        /// The two properties are checked independently, not as a pair. Two elements clash if their
        /// first values match or if their second values match.
        /// </summary>
        public static UniqueWithinCollectionValidator Create<TElementType, T1, T2>([NotNull] Expression<Func<TElementType, T1>> getValueExpression1, [NotNull] Expression<Func<TElementType, T2>> getValueExpression2, Func<TElementType, bool> listFilter = null)
        {
            var propertyName = ExpressionHelper.GetName(getValueExpression1);
            var getterDelegate1 = GetOrCreateGetValueDelegate(propertyName, getValueExpression1);
            var propertyName2 = ExpressionHelper.GetName(getValueExpression2);
            var getterDelegate2 = GetOrCreateGetValueDelegate(propertyName2, getValueExpression2);
            return new UniqueWithinCollectionValidator<TElementType, T1, T2>(getterDelegate1, propertyName, getterDelegate2, propertyName2, listFilter);
        }
    }

    /// <summary>
    /// Single-property form. The element type and value type are fixed when Create is called.
    /// </summary>
    internal class UniqueWithinCollectionValidator<TElementType, TValueType> : UniqueWithinCollectionValidator
    {
        private readonly Func<TElementType, TValueType> _getValue1;
        private readonly Func<TElementType, bool> _listFilter;
        private readonly string _propertyName1;

        /// <summary>
        /// Kept after Validate so that subclasses can pass the unfiltered collection to
        /// GenerateErrors.
        /// </summary>
        private System.Collections.Generic.IEnumerable<TElementType> _collection;
        protected System.Collections.Generic.IEnumerable<TElementType> Collection
        {
            get { return _collection; }
        }

        protected Func<TElementType, TValueType> GetValue1
        {
            get { return _getValue1; }
        }

        protected string PropertyName1
        {
            get { return _propertyName1; }
        }

        public UniqueWithinCollectionValidator([NotNull] Func<TElementType, TValueType> getValue1, string propertyName1, Func<TElementType, bool> listFilter = null)
        {
            Guard.ArgumentNotNull(getValue1, "getValue1");

            _propertyName1 = propertyName1;
            _getValue1 = getValue1;
            _listFilter = listFilter;
        }

        /// <summary>
        /// Sealed, so every subclass shares the clearing, casting and filtering steps and varies
        /// only ValidateCore.
        /// </summary>
        public sealed override bool Validate(object setting)
        {
            ClearMessages();

            // A null setting or a non-sequence throws ArgumentException. An empty sequence reaches
            // ValidateCore with nothing to evaluate.
            _collection = setting as System.Collections.Generic.IEnumerable<TElementType>;
            if (_collection == null)
            {
                throw new System.ArgumentException("Unsupported setting type");
            }

            var workingList = _collection;
            if (this._listFilter != null)
            {
                workingList = workingList.Where(_listFilter);
            }

            // Deleted entries are dropped only when the element type derives from
            // KeyedSettingsObject. The Where filters are lazy, so they run again on each
            // enumeration of workingList.
            if (typeof(KeyedSettingsObject).IsAssignableFrom(typeof(TElementType)))
            {
                workingList = workingList.Where(i => !(i as KeyedSettingsObject).IsDeleted);
            }

            ValidateCore(workingList);

            return !HasMessages;
        }

        protected virtual void ValidateCore(System.Collections.Generic.IEnumerable<TElementType> workingList)
        {
            // The tracker receives the filtered working list, while GenerateErrors below receives
            // the full unfiltered collection.
            var duplicateItemTracker1 = new DuplicateItemTracker<TValueType, TElementType>(workingList, PropertyName1);

            foreach (var element in workingList)
            {
                var value1 = GetValue1(element);
                // Null values are never tracked, so several elements with a null value are not
                // reported as duplicates.
                if (value1 != null)
                {
                    duplicateItemTracker1.Evaluate(value1, element);
                }
            }

            foreach (var duplicateError in duplicateItemTracker1.GenerateErrors(_collection))
            {
                AddValidationMessage(duplicateError);
            }
        }
    }

    /// <summary>
    /// Two-property form. It reuses the base fields for the first property and adds a getter and
    /// name for the second.
    /// </summary>
    internal class UniqueWithinCollectionValidator<TElementType, TValueType1, TValueType2> : UniqueWithinCollectionValidator<TElementType, TValueType1>
    {
        private readonly Func<TElementType, TValueType2> _getValue2;
        private readonly string _propertyName2;

        protected Func<TElementType, TValueType2> GetValue2
        {
            get { return _getValue2; }
        }

        protected string PropertyName2
        {
            get { return _propertyName2; }
        }

        public UniqueWithinCollectionValidator([NotNull] Func<TElementType, TValueType1> getValue1, string propertyName1, [NotNull] Func<TElementType, TValueType2> getValue2, string propertyName2, Func<TElementType, bool> listFilter = null)
            : base(getValue1, propertyName1, listFilter)
        {
            Guard.ArgumentNotNull(getValue2, "getValue2");

            _propertyName2 = propertyName2;
            _getValue2 = getValue2;
        }

        /// <summary>
        /// Both values are read in one pass over workingList. Errors for the first property are
        /// added before those for the second.
        /// </summary>
        protected override void ValidateCore(System.Collections.Generic.IEnumerable<TElementType> workingList)
        {
            var duplicateItemTracker1 = new DuplicateItemTracker<TValueType1, TElementType>(workingList, PropertyName1);
            var duplicateItemTracker2 = new DuplicateItemTracker<TValueType2, TElementType>(workingList, PropertyName2);

            foreach (var element in workingList)
            {
                var value1 = GetValue1(element);
                if (value1 != null)
                {
                    duplicateItemTracker1.Evaluate(value1, element);
                }

                // Evaluated regardless of value1, so an element with a null first value can still
                // clash on its second value.
                var value2 = GetValue2(element);
                if (value2 != null)
                {
                    duplicateItemTracker2.Evaluate(value2, element);
                }
            }

            foreach (var duplicateError in duplicateItemTracker1.GenerateErrors(Collection))
            {
                AddValidationMessage(duplicateError);
            }

            foreach (var duplicateError in duplicateItemTracker2.GenerateErrors(Collection))
            {
                AddValidationMessage(duplicateError);
            }
        }
    }
}
