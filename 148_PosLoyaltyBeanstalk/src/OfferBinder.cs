/*
 * Holds one offer for display, with end date, ids and name fixed by the constructor and only
 * IsSelected left writable.
 */
using System;


namespace Pos.Loyalty.Beanstalk
{
    public class OfferBinder
    {
        public OfferBinder(DateTime endDate, int memberOfferId, string offerExternalId, string offerName)
        {
            EndDate = endDate;
            MemberOfferId = memberOfferId;
            OfferExternalId = offerExternalId;
            OfferName = offerName;
        }

        public DateTime EndDate { get; private set; }

        /// <summary>
        /// The selection flag that RedeemRewardsWindow.SelectedOffers filters on.
        /// </summary>
        public bool IsSelected { get; set; }

        public int MemberOfferId { get; }

        public string OfferExternalId { get; private set; }

        public string OfferName { get; private set; }
    }
}
