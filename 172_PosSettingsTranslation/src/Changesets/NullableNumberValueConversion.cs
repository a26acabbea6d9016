using Pos.Settings.Changes.Conversion;

namespace Pos.Settings.Translation.Changesets
{
    /// <summary>
    /// Represents conversion which replaces null with zero for nullable number properties.
    /// <remarks>
    /// Zero is used due to inability to declare corresponding value types in (at the moment nonexistent) objects model,
    /// so partial is applied.
    /// </remarks>
    /// </summary>
    internal class NullableNumberValueConversion: PropertyValueConversion
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="NullableNumberValueConversion" /> class.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        internal NullableNumberValueConversion(string propertyName)
            : this(null, propertyName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NullableNumberValueConversion"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="propertyName">Name of the property.</param>
        internal NullableNumberValueConversion(string path, string propertyName)
            : base(path, propertyName, string.Empty, "0")
        {
        }

        #endregion
    }
}
