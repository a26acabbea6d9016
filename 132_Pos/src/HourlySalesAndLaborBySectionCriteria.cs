/*
 * Report criteria for hourly sales and labor by section: it adds a SalesType choice to the base
 * criteria and carries it through both binary and XML serialization.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    #region Class

    /// <summary>
    ///     Hourly sales and labor broken out by section
    /// </summary>
    [Serializable]
    public class HourlySalesAndLaborBySectionCriteria : ReportCriteriaBase
    {
        public SalesType SalesType { get; set; }

        public HourlySalesAndLaborBySectionCriteria()
        {
            SalesType = SalesType.Net;
        }

        /// <summary>
        /// Binary read must mirror Write: base fields first, then SalesType as a 16-bit integer.
        /// Changing either the order or the width misreads existing data.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            SalesType = (SalesType)reader.ReadInt16();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt16((short) SalesType);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // A missing SalesType element keeps the current value, which is Net for a freshly
            // constructed object.
            SalesType = reader.ReadEnum("SalesType", SalesType);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum("SalesType", SalesType);
        }
    }

    #endregion
}
