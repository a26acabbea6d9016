using Pos.Settings.Changes.Conversion;

namespace Pos.Settings.Translation.Changesets
{
    /// <summary>
    /// Represents conversion which replaces null with the specified replacement value for nullable enum properties.
    /// </summary>
    internal class NullableEnumValueConversion: PropertyValueConversion
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="NullableEnumValueConversion" /> class.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="replacementValue">The replacement value for nulls.</param>
        internal NullableEnumValueConversion(string propertyName, string replacementValue)
            : this(null, propertyName, replacementValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NullableEnumValueConversion"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="replacementValue">The replacement value for nulls.</param>
        internal NullableEnumValueConversion(string path, string propertyName, string replacementValue)
            : base(path, propertyName, string.Empty, replacementValue)
        {
        }

        #endregion
    }
}
