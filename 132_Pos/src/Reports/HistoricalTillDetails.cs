using System;
using System.Collections.Generic;
using Syrator.Foundation;


namespace Pos.Reports
{
    /// <summary>
    /// Stores a single historical till detail and provides read/write serialization.
    /// </summary>
    public class HistoricalTillDetail : ISerialize
    {
        /// <summary>
        /// Gets and sets the business date of the record.
        /// </summary>
        public DateTime BusinessDate { get; set; }

        /// <summary>
        /// Gets and sets the name of the employee.
        /// </summary>
        public string EmployeeName { get; set; }

        /// <summary>
        /// Gets and sets the identifier for the till.
        /// </summary>
        public int TillNumber { get; set; }

        /// <summary>
        /// Name of cash drawer session was attached to. Cash drawers are logical and don't necessarily
        /// match the physical drawer name.
        /// </summary>
        public string CashDrawerName { get; set; }

        /// <summary>
        /// Marks the moment this session was assigned.
        /// </summary>
        public DateTime AssignTime { get; set; }

        /// <summary>
        /// Marks the moment this session was checked out.
        /// </summary>
        public DateTime CheckoutTime { get; set; }

        /// <summary>
        /// Starting bank for this till session. This may include any denominations of cash, including coins.
        /// </summary>
        public decimal StartingBank { get; set; }

        /// <summary>
        /// Declared cash amount.
        /// </summary>
        public decimal DeclaredCash { get; set; }

        /// <summary>
        /// Overage / Shortage amount.
        /// </summary>
        public decimal OverShort { get; set; }

        /// <summary>
        /// Gets and sets the direct payments
        /// </summary>
        public decimal Payments { get; set; }

        /// <summary>
        /// Gets and sets the deposits
        /// </summary>
        public decimal Deposits { get; set; }

        /// <summary>
        /// Gets and sets the paid ins
        /// </summary>
        public decimal PaidIns { get; set; }

        /// <summary>
        /// Gets and sets the paid outs
        /// </summary>
        public decimal PaidOuts { get; set; }

        /// <summary>
        /// Gets and sets direct tips.
        /// </summary>
        public decimal Tips { get; set; }

        /// <summary>
        /// Deserializes this class instance.
        /// </summary>        
        void ISerialize.Read( IReader reader )
        {
            // The field order must mirror Write exactly. Reordering or inserting a field changes
            // the layout of existing streams.
            BusinessDate = reader.ReadDateTime();
            EmployeeName = reader.ReadString();
            TillNumber = reader.ReadInt32();
            CashDrawerName = reader.ReadString();
            AssignTime = reader.ReadDateTime();
            // CheckoutTime is always present in the stream, even for a session that has not been
            // checked out. Whatever value the property holds is written.
            CheckoutTime = reader.ReadDateTime();
            StartingBank = reader.ReadDecimal();
            DeclaredCash = reader.ReadDecimal();
            // OverShort is stored as given, and nothing here recalculates it from the declared
            // cash or the starting bank.
            OverShort = reader.ReadDecimal();
            Payments = reader.ReadDecimal();
            Deposits = reader.ReadDecimal();
            PaidIns = reader.ReadDecimal();
            PaidOuts = reader.ReadDecimal();
            Tips = reader.ReadDecimal();
        }

        /// <summary>
        /// Serializes this class instance.
        /// </summary>        
        void ISerialize.Write( IWriter writer )
        {
            writer.WriteDateTime( BusinessDate );
            writer.WriteString( EmployeeName );
            writer.WriteInt32( TillNumber );
            writer.WriteString( CashDrawerName );
            writer.WriteDateTime( AssignTime );
            writer.WriteDateTime( CheckoutTime );
            writer.WriteDecimal( StartingBank );
            writer.WriteDecimal( DeclaredCash );
            writer.WriteDecimal( OverShort );
            writer.WriteDecimal( Payments );
            writer.WriteDecimal( Deposits );
            writer.WriteDecimal( PaidIns );
            writer.WriteDecimal( PaidOuts );
            writer.WriteDecimal( Tips );
        }        
    }

    /// <summary>
    /// Stores historical detail objects and provides a way to (de)serialize them.
    /// </summary>
    public sealed class HistoricalTillDetails : List<HistoricalTillDetail>, ISerialize
    {
        /// <summary>
        /// De-Serializes this class instance from the specified reader.
        /// </summary>
        /// <param name="reader">The IReader object to use during de-serialization.</param>
        void ISerialize.Read( IReader reader )
        {
            int i;
            int count;

            // The list is read as a count followed by that many details.
            count = reader.ReadInt32();
            // Capacity is set up front to avoid repeated growth. If the list already holds more
            // items than count, this assignment throws, and a negative count also throws.
            Capacity = count;
            for( i = 0; i < count; i++ )
            {
                // Items are appended to any existing contents rather than replacing them.
                Add( reader.ReadObject<HistoricalTillDetail>() );
            }
        }

        /// <summary>
        /// Serializes this class instance to the specified writer.
        /// </summary>
        /// <param name="writer">The IWriter object to use during serialization.</param>
        void ISerialize.Write( IWriter writer )
        {
            // The list is written in index order, so Read rebuilds it with the same ordering.
            writer.WriteInt32( Count );
            for (int i = 0; i < Count; i++)
            {
                writer.WriteObject(this[i]);
            }
        }    
    }
}
