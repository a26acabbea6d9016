using Syrator.TableService.Dto.PayAtTable.BraraVo.Enums;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Interfaces
{
    /// <summary>
    /// The interface for the validation of the till and its related data.
    /// </summary>
    public interface ITillValidator
    {
        /// <summary>
        /// Validates the order for the Till.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="triggeredErrors">List of till related validation errors.</param>
        /// <returns>Returns bool indicating the order is having vallid till or not</returns>
        bool IsValidTillForOrder(Pos.State.Order order, int employeeId, List<OrderValidationErrorTypes> triggeredErrors);

    }
}
