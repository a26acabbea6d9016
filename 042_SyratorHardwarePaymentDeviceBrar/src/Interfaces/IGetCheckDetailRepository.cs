using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients.Result;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Interfaces
{
    /// <summary>
    /// Looks up the check for a table so its details can be returned to the device.
    /// </summary>
    public interface IGetCheckDetailRepository
    {
        /// <summary>
        /// Builds a response with check details result. 
        /// Checks to see if an existing order with table id and tender langauge is available in database.
        /// If data is present, an ILocalOrder is created for the order with CheckDatailResult and returns this as result.
        /// </summary>
        /// <param name="request">The request contains table id and tender language.</param>
        /// <returns>The check details result to fetch check details.</returns> 
        GetCheckDetailResult GetCheckDetailData(IGetCheckDetailRequest request);
    }
}
