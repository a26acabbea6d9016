using Pos.Settings.Changes.Conversion;

namespace Pos.Settings.Translation.Changesets
{
    /// <summary>
    /// Represents conversion which replaces null with false for nullable boolean properties.
    /// </summary>
    internal class NullableBooleanValueConversion: PropertyValueConversion
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="NullableBooleanValueConversion" /> class.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public NullableBooleanValueConversion(string propertyName)
            : this(null, propertyName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NullableBooleanValueConversion"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="propertyName">Name of the property.</param>
        public NullableBooleanValueConversion(string path, string propertyName)
            : base(path, propertyName, string.Empty, "False")
        {
        }

        #endregion
    }
}
