/*
 * Describes a tippable payments panel control that holds border and background colors and an
 * opacity, persisted after the base data as binary and as XML. The constructor sets a 300 by 420
 * panel at 0.75 opacity. The XML reader passes the current values as fallbacks, so missing keys
 * keep those defaults.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class TippablePayments : PanelControl
    {
        public ColorInfo   BorderColor     { get; set; }
        public ColorInfo   BackgroundColor { get; set; }
        /// <summary>
        /// In XML this is stored under the key Opacity, unlike the controls here that use
        /// BackgroundOpacity.
        /// </summary>
        public double      Opacity { get; set; }

        public TippablePayments() : base(PanelControlType.TippablePayments)
        {
            Width = 300;
            Height = 420;
            BorderColor     = new ColorInfo(0, 0, 0);
            BackgroundColor = new ColorInfo(100, 100, 100);
            Opacity = 0.75;
        }

        #region Read and Write
        /// <summary>
        /// The order must match Write: border color, background color, then the opacity as a
        /// double.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            BorderColor   = reader.ReadObject<ColorInfo>();
            BackgroundColor     = reader.ReadObject<ColorInfo>();
            Opacity = reader.ReadDouble();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(BorderColor);
            writer.WriteObject(BackgroundColor);
            writer.WriteDouble(Opacity);
        }

        /// <summary>
        /// A file that lacks any of these keys keeps the constructor's colors and its 0.75 opacity.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            BorderColor                 = reader.ReadObject("BorderColor",   BorderColor);
            BackgroundColor                   = reader.ReadObject("BackgroundColor",     BackgroundColor);
            Opacity = reader.ReadDouble("Opacity", Opacity);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObject("BorderColor", BorderColor);
            writer.WriteObject("BackgroundColor",   BackgroundColor);
            writer.WriteDouble("Opacity", Opacity);
        }
        #endregion
    }
}
