using System.Linq;
using Pos.Settings.Changes;
using Pos.Settings.Changes.Conversion;

namespace Pos.Settings.Translation.Changesets
{
    /// <summary>
    /// Represents a set of conversions executed in sequence on the same path.
    /// </summary>
    internal class ConversionSet: ChangesetConversion
    {
        #region Fields

        private readonly ChangesetConversion[] _conversions;

        #endregion

        #region Construction

        /// <summary>
        /// Initilizes a new instance of the <see cref="ConversionSet" /> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="conversions">The conversions.</param>
        public ConversionSet(string path, params ChangesetConversion[] conversions):base(path)
        {
            // The params array is copied, so later changes to the caller's array do not alter the
            // sequence run here.
            _conversions = conversions.ToArray();
            
            //apply the same path for every conversion
            foreach (var t in _conversions)
            {
                // Every inner conversion is overwritten with this set's path, so whatever path it
                // was built with is discarded.
                t.Path = path;
            }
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
            // Conversions run in array order on the same item, and each sees the changes made by
            // the ones before it.
            foreach (var conversion in _conversions)
            {
                conversion.Execute(item, context);
            }
        }

        #endregion
    }
}
