using Pos.State;
using Pos.State.Ordering;

namespace Pos.Register.InStoreApi
{
    /// <summary>
    /// This is a facade that encapsulate methods of RegisterApiInterface.
    /// Goal is to prevent unit tests setup of RegisterApiInterface for changes that are unrelated.
    /// Unit tests will be focused to just what's happening in RegisterApiInterface business logic.
    /// </summary>
    public interface IRegisterApiInterfaceFacade
    {
        /// <summary>
        /// Gathers calls that unit tests can replace with fakes, so order tests need not set up id
        /// generation, service lookup or JSON parsing.
        /// </summary>
        long GenerateOrderId(OrderIdGenerator generator);

        T GetService<T>() where T : class;

        T JsonDeserialize<T>(string json);

        void ValidateOrder(Order order, DataSet dataSet);
    }
}
