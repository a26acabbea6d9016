using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Interfaces
{
    /// <summary>
    /// Interface for the request processor
    /// </summary>
    public interface IRequestProcessor
    {
        /// <summary>
        /// Processes the request.
        /// If the request is valid then call suitable repository class and passes the result to appropriate response write.
        /// </summary>
        /// <typeparam name="TRequest">The IBaseListenerRequest type request.</typeparam>
        /// <param name="request">The request.</param>
        /// <returns>The string response as a result of request processing.</returns>
        string ProcessRequest<TRequest>(TRequest request, string terminalId) where TRequest : IBaseListenerRequest;

        /// <summary>
        /// Validates the request passed.
        /// </summary>
        /// <param name="request">The request object.</param>
        /// <returns>The tuple with 3 items. First item indicates the validity request and another item is toleran level, third one is collection of the validation results.</returns>
        Tuple<bool, string, List<ValidationResult>> ValidateRequest(object request);
    }
}
