using Pos.Common.Mvvm.Base;
using Pos.Windows.Interfaces.Models;

namespace Pos.Register.Models
{
    public class OrderModel : ComputedBindableBase, IOrderModel
    {
        #region Constructors

        /// <summary>
        /// Holds no state or behaviour of its own; anything exposed comes from the base class.
        /// </summary>
        public OrderModel()
        {

        }

        #endregion
    }
}
