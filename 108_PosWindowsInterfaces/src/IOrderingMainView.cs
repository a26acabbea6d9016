/*
 * Ordering view operations: assigning a customer, adjusting tip and signature, tendering an amount
 * with track 2 data, sending the order, and a settable IsOrderClosing flag.
 */
using Pos.State;

namespace Pos.Windows.Interfaces
{
    public interface IOrderingMainView
    {
        bool AssignCustomer(Order order, Customer customer, bool cardSwiped);

        void AdjustTipAndSignature(Order order);

        int GetIncludedModifierItemIdByPosition(byte position);

        void SendOrder(); 

        bool Tender(int tenderId, decimal amount, string track2Data);

        bool IsOrderClosing { get; set; }
    }
}
