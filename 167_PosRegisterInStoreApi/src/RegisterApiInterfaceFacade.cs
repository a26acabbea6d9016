/*
 * Wraps the static service locator, id generation, JSON parsing and order validation behind one
 * interface that RegisterApiInterface calls.
 */
using System.Linq;
using System.Text.Json;
using Syrator.Services;
using Pos.Exceptions;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Validation;

namespace Pos.Register.InStoreApi;

internal class RegisterApiInterfaceFacade : IRegisterApiInterfaceFacade
{
    public long GenerateOrderId(OrderIdGenerator generator)
    {
        return generator.GetNext();
    }

    public T GetService<T>() where T : class
    {
        return Syrator.Services.ServiceProvider.Instance.GetService<T>();
    }

    public T JsonDeserialize<T>(string json)
    {
        // Uses the default System.Text.Json options, so property names must match case exactly.
        return JsonSerializer.Deserialize<T>(json);
    }

    public void ValidateOrder(Order order, DataSet dataset)
    {
        // Any existing order with the same Guid is rejected before the full validator runs.
        if (dataset.Orders.Values.Any(o => o.Guid == order.Guid))
        {
            throw new InvalidOrderException("Duplicate Order Guid");
        }
        var validator = new OrderValidator(order, OrderValidatorMode.Calculate, dataset);
        validator.Execute();
    }
}
