using System;
using Syrator.Foundation;
using System.Linq;

namespace Pos.Settings.Conversion.V15
{
    /// <summary>
    /// Printer settings as read from version 14 settings.
    /// </summary>
    public class Printer : SettingsObjectBase
    {
        #region public properties
        
        /// <summary>
        /// Gets or sets where tag should be printed on chits.
        /// </summary>
        [XmlSerializeDefault("ChitTagPlacement.None")]
        public ChitTagPlacement ChitTagPlacement { get; set; }

        #endregion

        #region protected methods

        /// <summary>
        /// When overridden, reads the children of the specified XML reader.
        /// </summary>
        /// <param name="reader">XML reader.</param>
        protected override void Read(IXmlReader reader)
        {
            // Only ChitTagPlacement is read here; missing values default to None, meaning no
            // placement to migrate.
            base.Read(reader);
            ChitTagPlacement = reader.ReadEnum("ChitTagPlacement", ChitTagPlacement.None);
        }

        /// <summary>
        /// Writing is not supported; this type is only read during conversion.
        /// </summary>
        /// <param name="writer">XML writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            // This type exists only to read old XML during conversion.
            throw new NotSupportedException();
        }

        #endregion
    }
}
