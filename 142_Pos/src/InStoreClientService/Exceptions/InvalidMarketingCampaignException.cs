/*
 * Derives from Exception, not PosException, so a catch of PosException does not catch it.
 */
using System;
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class InvalidMarketingCampaignException : Exception
    {
        public InvalidMarketingCampaignException()
        {
        }
    }
}
