/*
 * A list of order confirmation display settings. In binary form it persists as a count followed by
 * each item, and in XML as repeated OrderConfirmationDisplayOptions elements. Both reads append
 * items, so the list is expected to start empty.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos
{
    #region OrderConfirmationDisplayOptionsList
    //**********************************************************************
    // Class Name: OrderConfirmationDisplayOptionsList
    // Class Description: A list for order confirmation display option settings
    //***********************************************************************
    [Serializable]
    public class OrderConfirmationDisplayOptionsList : List<OrderConfirmationDisplayOptions>, ISerialize, IXmlSerialize
    {
        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes storage to the stored count; List throws if this is negative or below the
            // number of items it already holds.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                OrderConfirmationDisplayOptions item = reader.ReadObject<OrderConfirmationDisplayOptions>();
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (OrderConfirmationDisplayOptions item in this)
                writer.WriteObject(item);
        }
        #endregion

        #region IXmlSerialize Members
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Items are added to this same list, each read from an element named
            // OrderConfirmationDisplayOptions, with no extra list options.
            reader.ReadObjectListItems<OrderConfirmationDisplayOptions>("OrderConfirmationDisplayOptions", this, XmlReadListOptions.None);

        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems<OrderConfirmationDisplayOptions>("OrderConfirmationDisplayOptions", this);
        }
        #endregion IXmlSerialize Members
    }
    #endregion OrderConfirmationDisplayOptionsList
}
