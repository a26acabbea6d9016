/*
 * Provides binary and XML serialization for LoyaltyPlanFactor and its list type,
 * LoyaltyPlanFactors. Both formats cover the same fourteen fields in the same order: twelve Int32
 * values, the RepeatReward flag, then Weight. The binary form is positional with no field names,
 * so Read and Write must change together or stored factors are misread. The XML form reads each
 * field by element name. The list type writes a count followed by each factor, and in XML it uses
 * "LoyaltyPlanFactor" item elements.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Loyalty
{
    [Serializable]
    public partial class LoyaltyPlanFactor : ISerialize, IXmlSerialize
    {

        #region ISerialize Members

        /// <summary>
        /// Positional read; each field is consumed in the order Write below emits it.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            PlanId = reader.ReadInt32();
            // ValueNeeded travels as an Int32 here, whereas LoyaltyPlanReward stores its
            // ValueNeeded as a decimal.
            ValueNeeded = reader.ReadInt32();
            TransactionTypes = reader.ReadInt32();
            CategoryId = reader.ReadInt32();
            GroupTypes = reader.ReadInt32();
            ReferenceId = reader.ReadInt32();
            DepartmentTypes = reader.ReadInt32();
            ProductId = reader.ReadInt32();
            MenuItemGroupId = reader.ReadInt32();
            MenuItemId = reader.ReadInt32();
            TaxGroupId = reader.ReadInt32();
            // RepeatReward is the only non-Int32 field in the binary record, and it sits between
            // TaxGroupId and Weight.
            RepeatReward = reader.ReadBoolean();
            Weight = reader.ReadInt32();
        }

        /// <summary>
        /// Write order must mirror Read above, field for field.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteInt32(PlanId);
            writer.WriteInt32(ValueNeeded);
            writer.WriteInt32(TransactionTypes);
            writer.WriteInt32(CategoryId);
            writer.WriteInt32(GroupTypes);
            writer.WriteInt32(ReferenceId);
            writer.WriteInt32(DepartmentTypes);
            writer.WriteInt32(ProductId);
            writer.WriteInt32(MenuItemGroupId);
            writer.WriteInt32(MenuItemId);
            writer.WriteInt32(TaxGroupId);
            writer.WriteBoolean(RepeatReward);
            writer.WriteInt32(Weight);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            PlanId = reader.ReadInt32("PlanId", PlanId);
            ValueNeeded = reader.ReadInt32("ValueNeeded", ValueNeeded);
            TransactionTypes = reader.ReadInt32("TransactionTypes", TransactionTypes);
            CategoryId = reader.ReadInt32("CategoryId", CategoryId);
            GroupTypes = reader.ReadInt32("GroupTypes", GroupTypes);
            ReferenceId = reader.ReadInt32("ReferenceId", ReferenceId);
            DepartmentTypes = reader.ReadInt32("DepartmentTypes", DepartmentTypes);
            ProductId = reader.ReadInt32("ProductId", ProductId);
            MenuItemGroupId = reader.ReadInt32("MenuItemGroupId", MenuItemGroupId);
            MenuItemId = reader.ReadInt32("MenuItemId", MenuItemId);
            TaxGroupId = reader.ReadInt32("TaxGroupId", TaxGroupId);
            RepeatReward = reader.ReadBoolean("RepeatReward", RepeatReward);
            Weight = reader.ReadInt32("Weight", Weight);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteInt32("PlanId", PlanId);
            writer.WriteInt32("ValueNeeded", ValueNeeded);
            writer.WriteInt32("TransactionTypes", TransactionTypes);
            writer.WriteInt32("CategoryId", CategoryId);
            writer.WriteInt32("GroupTypes", GroupTypes);
            writer.WriteInt32("ReferenceId", ReferenceId);
            writer.WriteInt32("DepartmentTypes", DepartmentTypes);
            writer.WriteInt32("ProductId", ProductId);
            writer.WriteInt32("MenuItemGroupId", MenuItemGroupId);
            writer.WriteInt32("MenuItemId", MenuItemId);
            writer.WriteInt32("TaxGroupId", TaxGroupId);
            writer.WriteBoolean("RepeatReward", RepeatReward);
            writer.WriteInt32("Weight", Weight);
        }
        #endregion
    }

    [Serializable]
    public class LoyaltyPlanFactors : List<LoyaltyPlanFactor>, ISerialize, IXmlSerialize
    {

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes the list. A count below the current Count, or a negative count, makes the
            // Capacity setter throw.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                LoyaltyPlanFactor obj = reader.ReadObject<LoyaltyPlanFactor>();
                Add(obj);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (LoyaltyPlanFactor obj in this)
            {
                writer.WriteObject(obj);
            }
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Appends each "LoyaltyPlanFactor" element to this list.
            reader.ReadObjectListItems("LoyaltyPlanFactor", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("LoyaltyPlanFactor", this);
        }
        #endregion
    }
}
