/*
 * Declares the members an ordering view exposes: a closing flag, customer assignment, tip and
 * signature adjustment, order sending and tendering.
 */
using Pos.State;

namespace Pos.Windows.Common
{
    public interface IOrderingMainView
    {
        bool IsOrderClosing { get; set; }
        bool AssignCustomer(Order order, Customer customer, bool cardSwiped);
        void AdjustTipAndSignature(Order order);
        void SendOrder();
        bool Tender(int tenderId, decimal amount, string track2Data);
    }
}
