namespace Pos.Settings.Changesets
{
    /// <summary>
    ///     Class to represent changes made to the new object and what it used to be.
    /// </summary>
    internal class Modification
    {
        private readonly object _originalValue;
        private readonly string _propertyName;

        /// <summary>
        ///     The new value per property. That is, what value optimally should
        ///     be set to the property when using this object when providing
        ///     files to the settings loader.
        /// </summary>
        public object NewValue { get; set;  }

        /// <summary>
        ///     The original value before being assigned a new value.
        /// </summary>
        public object OriginalValue
        {
            get { return _originalValue; }
        }

        /// <summary>
        ///     The name of the property that has been changed.
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="propertyName"> The name of the property that has been changed. </param>
        /// <param name="originalValue"> The original value before it was changed. </param>
        /// <param name="newValue"> The new value that the property has been changed to. </param>
        public Modification(string propertyName, object originalValue, object newValue)
        {
            _originalValue = originalValue;
            _propertyName = propertyName;

            NewValue = newValue;
        }
    }
}
