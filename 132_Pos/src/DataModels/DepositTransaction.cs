/*
 * Holds one deposit record from a till: its time, till name and number, amount, cash-skim flag and
 * employee name. The record is written to and read from both the binary and the XML format.
 * DepositTransactions is a list of these records; in binary it writes a count followed by each
 * record, and for XML it hands the list to the reader's and writer's list helpers under the
 * DepositTransaction element name. Equality compares all six values, with times matched only to
 * the whole second.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.DataModels
{
    [Serializable]
    public class DepositTransaction : ISerialize, IXmlSerialize, IEquatable<DepositTransaction>
    {
        #region Properties

        /// <summary>
        /// Setters are private, so values come only from the full constructor or from one of the
        /// Read methods.
        /// </summary>
        public DateTime SourceTime { get; private set; }
        public String TillName { get; private set; }        
        public int TillNumber { get; private set; }        
        public Decimal Amount { get; private set; }        
        public Boolean IsCashSkim { get; private set; }        
        public String EmployeeName { get; private set; }        

        #endregion

        #region Construction

        /// <summary>
        /// Leaves every value at its default, with null strings, until a Read method fills it in.
        /// </summary>
        public DepositTransaction() { }

        public DepositTransaction(DateTime sourceTime, String tillName, int tillNumber, Decimal amount, bool isCashSkim, String employeeName)
        {
            SourceTime = sourceTime;
            TillName = tillName;
            TillNumber = tillNumber;
            Amount = amount;
            EmployeeName = employeeName;
            IsCashSkim = isCashSkim;
        }

        #endregion

        #region Methods

        #region ISerialize Members

        /// <summary>
        /// Reads values by position, so the order here must match Write exactly; reordering either
        /// side misaligns every value after the change.
        /// </summary>
        public void Read(IReader reader)
        {
            SourceTime = reader.ReadDateTime();
            TillName = reader.ReadString();
            TillNumber = reader.ReadInt32();
            Amount = reader.ReadDecimal();
            IsCashSkim = reader.ReadBoolean();
            // EmployeeName uses the null-aware read to pair with WriteStringNull in Write, while
            // TillName uses the plain form on both sides.
            EmployeeName = reader.ReadStringNull();
        }

        public void Write(IWriter writer)
        {
            writer.WriteDateTime(SourceTime);
            writer.WriteString(TillName);
            writer.WriteInt32(TillNumber);
            writer.WriteDecimal(Amount);
            writer.WriteBoolean(IsCashSkim);
            writer.WriteStringNull(EmployeeName);
        }

        #endregion

        #region IXmlSerialize Members

        /// <summary>
        /// Element names used here must stay identical to those written by the XML Write below.
        /// </summary>
        public void Read(IXmlReader reader)
        {
            SourceTime = reader.ReadDateTime("SourceTime", SourceTime);
            TillName = reader.ReadString("TillName", TillName);
            TillNumber = reader.ReadInt32("TillNumber", TillNumber);
            Amount = reader.ReadDecimal("Amount", Amount);
            IsCashSkim = reader.ReadBoolean("IsCashSkim", IsCashSkim);
            EmployeeName = reader.ReadString("EmployeeName", EmployeeName);
        }

        public void Write(IXmlWriter writer)
        {
            writer.WriteDateTime("SourceTime", SourceTime);
            writer.WriteString("TillName", TillName);
            writer.WriteInt32("TillNumber", TillNumber);
            writer.WriteDecimal("Amount", Amount);
            writer.WriteBoolean("IsCashSkim", IsCashSkim);
            writer.WriteString("EmployeeName", EmployeeName);
        }

        #endregion

        #region IEquatable<DepositTransaction> 

        /// <summary>
        /// Compares value by value; a null argument gives false.
        /// </summary>
        public bool Equals(DepositTransaction other)
        {
            if (other == null) return false;
            
            // Uses &= instead of returning early, so every value is compared even after a mismatch
            // is found.
            bool equal = other.IsCashSkim == IsCashSkim;
            equal &= other.Amount == Amount;
            // Case-sensitive invariant-culture comparison; two null names compare equal.
            equal &= String.Equals(other.TillName, TillName, StringComparison.InvariantCulture);
            equal &= other.TillNumber == TillNumber;
            equal &= String.Equals(other.EmployeeName, EmployeeName, StringComparison.InvariantCulture);
            // The int cast truncates the difference to whole seconds, so times 0.9 s apart in
            // either direction compare equal, while times 1.0 s apart do not.
            equal &= (int)(other.SourceTime - SourceTime).TotalSeconds == 0;

            return equal;
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Ordered list of deposit records that adds binary and XML serialization of the whole list.
    /// </summary>
    public class DepositTransactions : List<DepositTransaction>, ISerialize, IXmlSerialize
    {
        #region ISerialize Members

        /// <summary>
        /// Appends the records read to whatever the list already holds; it does not clear the list
        /// first.
        /// </summary>
        public void Read(IReader reader)
        {
            // The count prefix written by Write says how many objects follow; for example, a list
            // of three writes 3 and then three objects, and Read adds three back.
            var count = reader.ReadInt32();

            for (var i = 0; i < count; i++)
            {
                var depositTransaction = reader.ReadObject<DepositTransaction>();

                Add(depositTransaction);
            }
        }

        public void Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var depositTransaction in this)
            {
                writer.WriteObject(depositTransaction);
            }
        }

        #endregion

        #region IXmlSerialize Members

        /// <summary>
        /// Items are read under the same DepositTransaction element name that the XML Write uses.
        /// </summary>
        public void Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("DepositTransaction", this);
        }

        public void Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("DepositTransaction", this);
        }

        #endregion
    }
}
