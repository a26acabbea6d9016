using System;
using System.Linq;
using System.Xml.Linq;
using Syrator.Foundation;


namespace Pos.Settings.Conversion.V36
{
    /// <summary>
    /// Updates settings from version 35 to version 36.
    /// </summary>
    public class From35To36Converter : ISettingsConverter
    {
        #region public methods

        /// <summary>
        /// Executes the specified xml converter.
        /// </summary>
        /// <param name="settings">Port of sale settings.</param>
        /// <param name="xml">Xml.</param>
        /// <returns>
        /// True if we made any changes; otherwise, false.
        /// </returns>
        public bool Execute(ILocationSettings settings, string xml)
        {
            var xmlReader = new Syrator.Foundation.XmlReader();
            // The parse is there only to throw on badly formed XML before loading it.
            XDocument.Parse(xml);

            xmlReader.Load(xml);
            
            return _changed;
        }
        #endregion

        #region private fields

        private bool _changed;
        private readonly Random _randomSeed = new Random((Guid.NewGuid()).GetHashCode());

        #endregion
    }
}
