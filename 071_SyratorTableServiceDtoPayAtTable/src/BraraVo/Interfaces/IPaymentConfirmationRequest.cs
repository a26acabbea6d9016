using Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    /// <summary>
    /// Reports a finished card payment with its transaction details.
    /// </summary>
    public interface IPaymentConfirmationRequest : IBaseListenerRequest
    {
        string ClerkId { get; set; }

        TransactionDetailsData TransDetailsData { get; set; }

        // New tags (sent as top level tags (not part of Details node)
        string BatchNumber { get; set; }
        string GaldeNoTicketNum { get; set; }
        AdditionalTags AdditionalTags { get; set; }
    }
}
