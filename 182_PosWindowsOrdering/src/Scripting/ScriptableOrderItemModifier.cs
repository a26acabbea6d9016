/*
 * Exposes one order item modifier to scripts as read-only method calls. Each getter starts from a
 * default and reads the wrapped modifier inside ExceptionProtect only when one is present,
 * returning the default otherwise. Modifiers wraps the modifier's own nested modifiers in a new
 * collection object.
 */
namespace Pos.Windows.Ordering.Scripting
{
    using System.Runtime.InteropServices;
    using Pos.State.Ordering;

    [ComVisible(true)]
    public class ScriptableOrderItemModifier : ScriptableObject
    {
        #region Fields

        /// <summary>
        /// May be null; the getters then return their defaults.
        /// </summary>
        private OrderItemModifier _orderItemModifier;

        #endregion Fields

        #region Constructors

        internal ScriptableOrderItemModifier(Pos.Windows.Common.IScriptHost host, OrderItemModifier orderItemModifier) : base(host)
        {
            _orderItemModifier = orderItemModifier; 
        }

        #endregion Constructors

        #region Methods

        public string Description()
        {
            string result = string.Empty;
            ExceptionProtect(delegate()
            {
                if(_orderItemModifier != null)
                {
                    result = _orderItemModifier.Description;
                }
            });
            return result;
        }

        public int Id()
        {
            int result = 0;
            ExceptionProtect(delegate()
            {
                if(_orderItemModifier != null)
                {
                    result = _orderItemModifier.Id;
                }
            });
            return result;
        }

        public int ItemId()
        {
            int result = 0;
            ExceptionProtect(delegate()
            {
                if (_orderItemModifier != null)
                {
                    result = _orderItemModifier.ItemId;
                }
            });
            return result;
        }

        public int ModifierCodeId()
        {
            // Without a modifier the result is the default modifier code's Id, not zero.
            int result = Pos.ModifierCode.Default.Id;
            ExceptionProtect(delegate()
            {
                if(_orderItemModifier != null)
                {
                    result = _orderItemModifier.ModifierCodeId;
                }
            });
            return result;
        }

        /// <summary>
        /// Each call builds a new ScriptableOrderItemModifiers over the nested Modifiers, so the
        /// collection reflects them as they are at the time of the call.
        /// </summary>
        public ScriptableOrderItemModifiers Modifiers()
        {
            return new ScriptableOrderItemModifiers(Host, _orderItemModifier.Modifiers);
        }

        public decimal Price()
        {
            decimal result = 0;
            ExceptionProtect(delegate()
            {
                if (_orderItemModifier != null)
                {
                    result = _orderItemModifier.Price;
                }
            });
            return result;
        }

        #endregion Methods
    }
}
