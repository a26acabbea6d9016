/*
 * Holds a tree of item modifiers, where each modifier carries its own Modifiers list, and supports
 * lookup by Id anywhere in the tree. The Clone overloads first copy the list through
 * BinarySerializer, then renumber every modifier in the copy from a caller-owned counter,
 * optionally rewriting parent ids. SetIds is virtual and is called on the instance Clone was
 * invoked on, which lets the derived class record each old-to-new id pair while the copy is
 * renumbered.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Newtonsoft.Json;

namespace Pos.State.Ordering
{
    public class OrderItemModifiers : List<OrderItemModifier>, ISerialize, IXmlSerialize
    {
        public OrderItemModifiers Clone()
        {
            // This method just uses the binary serializer to do its magic.

            return BinarySerializer.Clone(this);
        }

        /// <summary>
        /// nextOrderItemId is advanced by one per modifier at every depth, so on return it holds
        /// the next unused id for the caller.
        /// </summary>
        public OrderItemModifiers Clone(ref int nextOrderItemId)
        {
            OrderItemModifiers modifiers = Clone();
            foreach (OrderItemModifier modifier in modifiers)
            {
                SetIds(modifier, ref nextOrderItemId);
            }
            return modifiers;
        }

        public OrderItemModifiers Clone(ref int nextOrderItemId, int parentEntryId)
        {
            OrderItemModifiers modifiers = Clone();
            foreach (OrderItemModifier modifier in modifiers)
            {
                SetIds(modifier, ref nextOrderItemId, parentEntryId);
            }
            return modifiers;
        }

        /// <summary>
        /// Depth-first search: each modifier is checked before its sub-modifiers, and a whole
        /// subtree is searched before the next sibling.
        /// </summary>
        public OrderItemModifier GetById(int id)
        {
            foreach (var mod in this)
            {
                if (mod.Id == id) { return mod; }

                if (mod.Modifiers.Count > 0)
                {
                    var subMod = mod.Modifiers.GetById(id);
                    if (subMod != null)
                    {
                        return subMod;
                    }
                }
            }

            return null;
        }

        protected virtual void SetIds(OrderItemModifier modifier, ref int nextOrderItemId)
        {
            // Numbering is pre-order: starting at 10 with A (child A1) and B, A gets 10, A1 gets
            // 11, B gets 12, and the counter ends at 13.
            modifier.Id = nextOrderItemId++;
            if (modifier.Modifiers == null || modifier.Modifiers.Count <= 0)
            {
                return;
            }

            foreach (OrderItemModifier subModifier in modifier.Modifiers)
            {
                SetIds(subModifier, ref nextOrderItemId);
            }
        }

        protected virtual void SetIds(OrderItemModifier modifier, ref int nextOrderItemId, int parentEntryId)
        {
            modifier.Id = nextOrderItemId++;
            // Top-level modifiers get the given parentEntryId; each sub-modifier gets its parent
            // modifier's new Id, so A1's ParentEntryId becomes 10 in the example above.
            modifier.ParentEntryId = parentEntryId;
            if (modifier.Modifiers == null || modifier.Modifiers.Count <= 0)
            {
                return;
            }

            foreach (OrderItemModifier subModifier in modifier.Modifiers)
            {
                SetIds(subModifier, ref nextOrderItemId, modifier.Id);
            }
        }

        public OrderItemModifiers()
        {
        }

        [JsonConstructor]
        public OrderItemModifiers(IEnumerable<OrderItemModifier> modifiers) : base(modifiers)
        {
        }

        #region serialize

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var oi = reader.ReadObject<OrderItemModifier>();
                Add(oi);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var oi in this)
            {
                writer.WriteObject(oi);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("OrderItemModifier", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("OrderItemModifier", this);
        }
        #endregion
    }

    /// <summary>
    /// Renumbers like its base but remembers each modifier's Id from before renumbering; only the
    /// two-argument SetIds is overridden, so Clone with a parentEntryId fills no map.
    /// </summary>
    public class OrderItemModifiersWithMapForCloning : OrderItemModifiers
    {
        public Dictionary<int, int> OldNewValuesMap { get; } = new Dictionary<int, int>();
        public OrderItemModifiersWithMapForCloning(IEnumerable<OrderItemModifier> modifiers) : base(modifiers)
        {
        }

        protected override void SetIds(OrderItemModifier modifier, ref int nextOrderItemId)
        {
            // Recorded before the Id changes; a repeated old Id keeps only its last new value.
            OldNewValuesMap[modifier.Id] = nextOrderItemId;

            modifier.Id = nextOrderItemId++;
            if (modifier.Modifiers == null || modifier.Modifiers.Count <= 0)
            {
                return;
            }
            foreach (var subModifier in modifier.Modifiers)
            {
                SetIds(subModifier, ref nextOrderItemId);
            }
        }
    }
}
