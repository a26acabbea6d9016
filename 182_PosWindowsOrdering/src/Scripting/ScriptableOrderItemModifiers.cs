/*
 * Wraps a collection of order item modifiers as a fixed list of ScriptableOrderItemModifier
 * objects that scripts can count, index or enumerate.
 */
namespace Pos.Windows.Ordering.Scripting
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Pos.State.Ordering;
    using Pos.Windows.Common;

    [ComVisible(true)]
    [ComDefaultInterface(typeof(IEnumerable))]
    public class ScriptableOrderItemModifiers : ScriptableObject, IEnumerable
    {
        #region Fields

        /// <summary>
        /// Filled once in the constructor, so later changes to the source collection are not seen.
        /// </summary>
        private List<ScriptableOrderItemModifier> _orderItemModifiers;

        #endregion Fields

        #region Constructors

        internal ScriptableOrderItemModifiers(IScriptHost host, OrderItemModifiers orderItemModifiers) : base(host)
        {
            _orderItemModifiers = new List<ScriptableOrderItemModifier>();

            foreach(OrderItemModifier orderItemModifier in orderItemModifiers)
            {
                _orderItemModifiers.Add(new ScriptableOrderItemModifier(Host, orderItemModifier));
            }
        }

        #endregion Constructors

        #region Methods

        IEnumerator IEnumerable.GetEnumerator()
        {
            // IEnumerable is the default COM interface, so a script's For Each runs over a copy of
            // the list.
            return _orderItemModifiers.ToArray().GetEnumerator();
        }

        /// <summary>
        /// The index is zero-based: with Count 3, Item(0) to Item(2) are valid and any other index
        /// throws.
        /// </summary>
        public ScriptableOrderItemModifier Item(int index)
        {
            return _orderItemModifiers[index];
        }

        public int Count()
        {
            return _orderItemModifiers.Count;
        }

        #endregion Methods
    }
}
