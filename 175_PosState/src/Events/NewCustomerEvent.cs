/*
 * Carries a newly created Customer as one nested object, written with WriteObject in binary and
 * under the Customer name in XML.
 */
namespace Pos.State.Events
  {
  using Syrator.Foundation;

  public class NewCustomerEvent : EventBase
    {
    public Customer Customer {get;set;}

    public NewCustomerEvent() : base(Event.CustomerCreated, true)
      {
      }

    public NewCustomerEvent(Customer customer) : this()
      {
      Customer=customer;
      }

    protected override void Read(IReader reader)
      {
      base.Read(reader);

      // The parameterless constructor leaves Customer null, and this Read fills it from the
      // stream.
      Customer=reader.ReadObject<Customer>();
      }

    protected override void Write(IWriter writer)
      {
      base.Write(writer);

      writer.WriteObject(Customer);
      }

    protected override void Read(IXmlReader reader)
      {
      base.Read(reader);

      Customer=reader.ReadObject(nameof(Customer),Customer);
      }

    protected override void Write(IXmlWriter writer)
      {
      base.Write(writer);

      writer.WriteObject(nameof(Customer),Customer);
      }
    }
  }
