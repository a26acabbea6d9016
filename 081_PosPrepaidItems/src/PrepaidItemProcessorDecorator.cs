/*
 * Wraps an IPrepaidItemProcessor so each call returns a result instead of throwing. All three
 * operations go through SafeInvoke, which turns any exception into a result with code Error that
 * carries the exception and empty result data. PrepaidItemProcessorFactory returns its processors
 * wrapped this way.
 */
using System;
using System.Collections.Generic;
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.PrepaidItems
{
    public class PrepaidItemProcessorDecorator : IPrepaidItemProcessor
    {
        #region Private Variables

        private readonly IPrepaidItemProcessor _processor;

        #endregion Private Variables

        #region Constructors

        internal PrepaidItemProcessorDecorator(IPrepaidItemProcessor processor)
        {
            _processor = Guard.ArgumentNotNull(processor, "processor");
        }

        #endregion Constructors

        #region Public Methods

        public PrepaidItemProcessorResult ActivateItem(OrderItem orderItem)
        {
            return SafeInvoke(i => i.ActivateItem(orderItem));
        }

        public PrepaidItemProcessorResult DeactivateItem(OrderItem orderItem)
        {
            return SafeInvoke(i => i.DeactivateItem(orderItem));
        }

        public PrepaidItemProcessorResult PreauthorizeItem(IDictionary<string, object> propertyBag)
        {
            return SafeInvoke(i => i.PreauthorizeItem(propertyBag));
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Catches every exception type, so callers must check ResultCode and Error instead of
        /// relying on try/catch.
        /// </summary>
        private PrepaidItemProcessorResult SafeInvoke(Func<IPrepaidItemProcessor, PrepaidItemProcessorResult> processorDelegate)
        {
            try
            {
                return processorDelegate(_processor);
            }
            catch (Exception e)
            {
                return new PrepaidItemProcessorResult(PrepaidItemProcessorResultCode.Error, e);
            }
        }

        #endregion Private Methods
    }
}
