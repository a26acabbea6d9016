/*
 * Base for the batch and reversal requests; it adds an optional token group that they append last
 * when it holds a value.
 */
using Syrator.Credit.Core;
using Syrator.Credit.Core.Attributes;
using Syrator.Credit.Vantiv.Request.GroupData;
using Syrator.Payment.Vantiv;

namespace Syrator.Credit.Vantiv
{
    public abstract class CreditCardRequest : RequestBase
    {
        public TokenGroup Token { get; set; }
    }
}
