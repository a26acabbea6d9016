/*
 * Holds the Svs, Tcc and Tsys settings sections and serializes them in binary and XML form. The
 * constructor creates all three sections, so none starts null. The binary form is positional in
 * the order Svs, Tcc, Tsys, while the XML form pairs each section with its element name.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
    [Serializable]
    public class ProcessorSettings : ISerialize, IXmlSerialize
    {
        #region Properties

        public SvsSettings Svs { get; set; }
        public TccSettings Tcc { get; set; }
        public TsysSettings Tsys { get; set; }

        #endregion

        #region Construction

        public ProcessorSettings()
        {
            Svs = new SvsSettings();
            Tcc = new TccSettings();
            Tsys = new TsysSettings();
        }

        #endregion

        #region ISerialize Members

        /// <summary>
        /// Must read in the same order that Write writes: Svs, then Tcc, then Tsys, or the values
        /// land in the wrong sections.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Svs = reader.ReadObject<SvsSettings>();
            Tcc = reader.ReadObject<TccSettings>();
            Tsys = reader.ReadObject<TsysSettings>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(Svs);
            writer.WriteObject(Tcc);
            writer.WriteObject(Tsys);
        }

        #endregion

        #region IXmlSerialize Members

        /// <summary>
        /// Element names here must match those used in the XML Write below.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Svs = reader.ReadObject("Svs", Svs);
            Tcc = reader.ReadObject("Tcc", Tcc);
            Tsys = reader.ReadObject("Tsys", Tsys);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObject("Svs", Svs);
            writer.WriteObject("Tcc", Tcc);
            writer.WriteObject("Tsys", Tsys);
        }

        #endregion
    }
}
