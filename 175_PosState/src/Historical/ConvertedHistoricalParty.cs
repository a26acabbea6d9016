/*
 * Holds the result of converting one party: the historical party plus its historical orders and
 * order payment signatures, with both lists empty on construction and the party null until a
 * caller sets it.
 */
using System.Collections.Generic;

namespace Pos.State.Historical
{
    public class ConvertedHistoricalParty
    {       
        public IList<global::Pos.Historical.HistoricalOrder> HistoricalOrders { get; set; }        
        public global::Pos.Historical.HistoricalParty HistoricalParty { get; set; }        
        public IList<global::Pos.Historical.OrderPaymentSignature> OrderPaymentSignatures { get; set; }

        public ConvertedHistoricalParty() 
        {
            HistoricalOrders = new List<global::Pos.Historical.HistoricalOrder>();
            OrderPaymentSignatures = new List<Pos.Historical.OrderPaymentSignature>();
        }

    }
}
