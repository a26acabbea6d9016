using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V25
{
    /// <summary>
    /// GL Export Conversion
    /// </summary>
    public class GLExportConversion : ChangesetConversion
    {
        /// <summary>
        /// Random number generator used to create unique ids.
        /// </summary>
        private readonly Random _randomSeed = new Random(Guid.NewGuid().GetHashCode());

        /// <summary>
        /// Creates a new instance of a GLExportConversion
        /// </summary>
        /// <param name="path">This is the path of the item on which to perform this task</param>
        public GLExportConversion(string path) : base(path)
        {
        }

        /// <summary>
        /// This is the method used to perform the conversion from one format to another.
        /// </summary>
        public override void Execute(Item item, ChangesetConverterContext context)
        {
            AddGLExportId(item);
        }

        private void AddGLExportId(Item item)
        {
            // Items that are not a PropertiedItem are left unchanged.
            if (!(item is PropertiedItem propItem))
            {
                return;
            }

            // An existing Id is kept, so running the conversion again does not change it.
            var glExportIdProperty = propItem.Properties.FirstOrDefault(x => x.Name == "Id");
            if (glExportIdProperty is null)
            {
                // Create unique id for GlExport.
                propItem.Properties.Add(new Property("Id", _randomSeed.Next(0, int.MaxValue).ToString()));
            }
        }
    }
}
