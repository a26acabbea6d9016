using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;

namespace Pos.CompCard.Core
{

    /// <summary>
    /// Wraps the optional plug-in. With no plug-in loaded, every call does nothing and returns its
    /// default. Plug-in exceptions are logged and never rethrown, so the terminal keeps running.
    /// </summary>
    public class CompCardService: ICompCardService
    {

        #region private variables

        /// <summary>
        /// Private ICompCard instance
        /// </summary>
        private ICompCard _externalCompCard;

        private readonly ILogger<CompCardService> _logger;
        #endregion

        #region public methods

        /// <summary>
        /// Constructor
        /// </summary>
        public CompCardService(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<CompCardService>();
        }

        /// <summary>
        /// Initialize the CompCardService
        /// </summary>
        public void Initialize()
        {
            try
            {
                // The factory constructor reads settings and can throw, so it is built inside the
                // try.
                var factory = new CompCardFactory();
                _externalCompCard = factory.CreateExternalCompCard();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Return if the CompCard is valid
        /// </summary>
        /// <returns>ICompCard</returns>
        public bool IsValid()
        {
            // False when no provider is configured, loading failed, or Initialize has not run yet.
            return _externalCompCard != null;
        }

        /// <summary>
        /// Redeem for Comp Card
        /// </summary>
        /// <param name="order">Order</param>
        public void Redeem(IOrder order)
        {
            try
            {
                _externalCompCard?.Redeem(order);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Void Discounnt for Comp Card
        /// </summary>
        /// <param name="order">Order</param>
        /// <param name="orderDiscountIds">Order Discount Ids</param>
        public void VoidDiscounts(IOrder order, IEnumerable<int> orderDiscountIds)
        {
            try
            {
                _externalCompCard?.VoidDiscounts(order, orderDiscountIds);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Print Balance for Comp Card
        /// </summary>
        /// <param name="order">Order</param>
        public string PrintBalance(IOrder order)
        {
            try
            {
                // Returns null when no plug-in is loaded, but an empty string when the plug-in
                // throws.
                return _externalCompCard?.PrintBalance(order);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Load and Activate for Comp Card
        /// </summary>
        /// <param name="order">Order</param>
        public bool LoadAndActivate(IOrder order)
        {
            try
            {
                // False covers three cases alike: no plug-in loaded, the plug-in declining, or an
                // exception.
                return _externalCompCard?.LoadAndActivate(order) ?? false;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return false;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Log error if exception
        /// </summary>
        /// <param name="exception">Exception</param>
        /// <param name="callingMethod">Automatic name of the calling method</param>

        private void LogError(Exception exception,
            [CallerMemberName] string callingMethod = "")
        {
            // callingMethod is filled in automatically with the public method's name, so the log
            // shows which operation failed.
            _logger?.LogError(exception, $"CompCardService error in {callingMethod}");
        }
        #endregion

    }
}
