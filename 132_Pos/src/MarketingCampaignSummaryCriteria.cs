using System;

using Syrator.Foundation;

namespace Pos
{
	/// <summary>
    /// Represents a collection of parameters for the Marketing Campaign Summary report.
    /// </summary>
    [Serializable]
    public class MarketingCampaignSummaryCriteria : ReportCriteriaBase
    {
    }
}
