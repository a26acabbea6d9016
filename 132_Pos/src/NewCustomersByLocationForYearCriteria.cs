/*
 * Report criteria that add a single Year to ReportCriteriaBase, persisted after the base fields in
 * both binary and XML form.
 */
using System;

using Syrator.Foundation;

using ListItem = System.Collections.Generic.KeyValuePair<int, string>;

namespace Pos
{
    /// <summary>
    /// Represents the new customers by location for year report parameters.
    /// </summary>
    [Serializable]
    public class NewCustomersByLocationForYearCriteria : ReportCriteriaBase
    {

        #region Properties
        public int Year { get; set; }
        #endregion Properties

        #region ISerialize members

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Year follows the base fields in the stream; reading it before base.Read would shift
            // every value.
            Year = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(Year);
        }

        #endregion ISerialize members

        #region IXmlSerialize members

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // The fallback is the current Year, which is 0 on a freshly constructed instance.
            Year = reader.ReadInt32("Year", Year);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("Year", Year);
        }

        #endregion IXmlSerialize members
    }
}
