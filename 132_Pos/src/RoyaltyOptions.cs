/*
 * Holds three strings describing a bank account and persists them in binary and XML, with no other
 * logic. The binary form is three null-aware strings in a fixed order, so Read and Write must list
 * the properties identically. The XML form names each string instead.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// The bank account that a location's royalties are paid from.
    /// </summary>
    [Serializable]
    public class RoyaltyOptions : ISerialize, IXmlSerialize
    {
        public string BankAccountNumber { get; set; }

        public string CompanyName { get; set; }

        public string RoutingNumber { get; set; }

        public RoyaltyOptions()
        {
        }

        void ISerialize.Read(IReader reader)
        {
            // ReadStringNull pairs with WriteStringNull so that an unset value stays null instead
            // of becoming empty.
            BankAccountNumber = reader.ReadStringNull();
            CompanyName = reader.ReadStringNull();
            RoutingNumber = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(BankAccountNumber);
            writer.WriteStringNull(CompanyName);
            writer.WriteStringNull(RoutingNumber);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each value is read from an element of the same name that Write uses.
            BankAccountNumber = reader.ReadString("BankAccountNumber", BankAccountNumber);
            CompanyName = reader.ReadString("CompanyName", CompanyName);
            RoutingNumber = reader.ReadString("RoutingNumber", RoutingNumber);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("BankAccountNumber", BankAccountNumber);
            writer.WriteString("CompanyName", CompanyName);
            writer.WriteString("RoutingNumber", RoutingNumber);
        }
    }
}
