using System.Collections.Generic;
using Pos.Settings.Interfaces;

namespace Pos.Settings.Changesets
{
    /// <summary>
    ///     A class that implements the <see cref="ISetPropertyBehavior"/>. This class
    ///     tracks all the changed properties whilst the application is running,
    ///     so that an edited <see cref="NodeSettings"/> can be saved with only the
    ///     modified properties on record.
    /// </summary>
    internal class ModifiedTracker : ISetPropertyBehavior
    {
        private readonly bool _captureAllPropertySets;
        private bool _isDeleted;
        private bool _isModified;
        private readonly bool _isNew;

        private readonly Dictionary<string, Modification> _modificationDictionary = new Dictionary<string, Modification>();

        /// <summary>
        ///     A value for if the <see cref="KeyedSettingsObject.IsDeleted"/> flag has been set to true.
        /// </summary>
        public bool IsDeleted
        {
            get { return _isDeleted; }
        }

        public bool IsModified
        {
            get { return _isModified; }
        }

        /// <summary>
        ///     Returns if the object is new or not.
        /// </summary>
        public bool IsNew
        {
            get { return _isNew; }
        }

        /// <summary>
        ///     Returns all the modifications recorded for the settings object.
        /// </summary>
        public IEnumerable<Modification> Modifications
        {
            get
            {
                return _modificationDictionary.Values;
            }
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="isNew"> False if this object already existed in the original file, otherwise true. </param>
        /// <param name="captureAllPropertySets"> A value representing if all property changes should be registered as a modification to one or not. </param>
        public ModifiedTracker(bool isNew, bool captureAllPropertySets)
        {
            _isNew = isNew;
            _captureAllPropertySets = captureAllPropertySets;
        }

        /// <summary>
        ///     Records a property change in the <see cref="_modificationDictionary"/>.
        /// </summary>
        /// <typeparam name="T">The type of the property that has been modified.</typeparam>
        /// <param name="owner">The object that own the property being changed.</param>
        /// <param name="oldValue">The old value of the property.</param>
        /// <param name="newValue">The new value of the property.</param>
        /// <param name="propertyName">The name of the property being changed.</param>
        public void SetProperty<T>(object owner, T oldValue, T newValue, string propertyName)
        {
            // With capture-all on, even setting a value to itself is recorded as a modification.
            if (!_captureAllPropertySets && ValuesEqual(oldValue, newValue))
            {
                return;
            }

            // Assigning a settings object where there was none is a new child, which is tracked by
            // its own new tracker rather than as a change here.
            if (typeof(SettingsObject).IsAssignableFrom(typeof(T)) && oldValue == null)
            {
                return;
            }

            // Any recorded modification, including resetting a value to its original, leaves the
            // object marked modified.
            _isModified = true;

            Modification modification = null;

            if (!_modificationDictionary.TryGetValue(propertyName, out modification))
            {
                modification = new Modification(propertyName, oldValue, newValue);

                _modificationDictionary.Add(propertyName, modification);
            }
            else
            {
                modification.NewValue = newValue;
            }
            
            // If the property being changed is the property specifying
            // being deleted as a settingsobject, set the flag.

            if (propertyName == "IsDeleted" && owner is KeyedSettingsObject)
            {
                // Read back from the owner, so setting IsDeleted back to false clears the flag
                // again.
                _isDeleted = ((KeyedSettingsObject) owner).IsDeleted;
            }
        }

        /// <summary>
        ///     Determines whether two values are equal.
        /// </summary>
        /// <typeparam name="T"> The type of the provided values. </typeparam>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        private static bool ValuesEqual<T>(T oldValue, T newValue)
        {
            if (Equals(oldValue, newValue))
            {
                return true;
            }

            // Null and empty strings count as the same, so changing null to "" records nothing.
            if (typeof(T) == typeof(string))
            {
                if (string.IsNullOrEmpty(oldValue as string) && string.IsNullOrEmpty(newValue as string))
                {
                    return true;
                }

                return false;
            }

            return false;
        }
    }
}
