/*
 * Report criteria that add a list of selected marketing campaign ids to the fields of
 * ReportCriteriaBase. In both binary and XML form the list is persisted after the base fields, so
 * every Read and Write calls base first.
 */
using System;

using Syrator.Foundation;

using ListItem = System.Collections.Generic.KeyValuePair<int, string>;

namespace Pos
{
    /// <summary>
    /// Represents the report settings for the Marketing Campaign Detail (Email) report.
    /// </summary>
    [Serializable]
    public class MarketingCampaignDetailCriteria : ReportCriteriaBase
    {



        #region Construction
        public MarketingCampaignDetailCriteria():base()
        {
            // Starts with an empty list so the XML read has a non-null fallback and Write has
            // something to emit when no campaigns are chosen.
            MarketingCampaignIds = new IdList();
        }
        #endregion Construction

        #region Properties

        /// <summary>
        /// List of selected Marketing Campaign Ids
        /// </summary>
        public IdList MarketingCampaignIds { get; set; }
 

        #endregion Properties

        #region ISerialize members

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            MarketingCampaignIds = reader.ReadObject<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(MarketingCampaignIds);
        }

        #endregion ISerialize members

        #region IXmlSerialize members

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // Ids are read from a MarketingCampaignIds element with one MarketingCampaignId child
            // per id; the existing list is the fallback.
            MarketingCampaignIds = reader.ReadInt32List<IdList>("MarketingCampaignIds", "MarketingCampaignId", MarketingCampaignIds);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32List("MarketingCampaignIds", "MarketingCampaignId", MarketingCampaignIds);
        }

        #endregion IXmlSerialize members
    }
}
