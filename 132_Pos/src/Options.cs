/*
 * Aggregates the point-of-sale configuration into nineteen option groups, each a separately
 * serializable object held in its own property. The constructor fills every group with a fresh
 * instance, so a new Options can be used without loading anything. Two formats are supported: a
 * positional binary form through IReader and IWriter, where the groups are written and read in one
 * fixed sequence, and an XML form where each group sits under an element named after its property.
 * Both are explicit interface implementations, so callers reach them only through an ISerialize or
 * IXmlSerialize reference.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
   /// <summary>
   /// Provides the set of major options types (contained in separate classes).
   /// </summary>
   [Serializable]
   public class Options : ISerialize, IXmlSerialize
   {
      public AccountingOptions Accounting
      {
         get;
         set;
      }

      public CompCardOptions CompCard
      {
         get;
         set;
      }

      public CustomerOptions Customer
      {
         get;
         set;
      }

      public CustomerDisplayOptions CustomerDisplay
      {
         get;
         set;
      }

      public CustomerPortalOptions CustomerPortal
      {
         get;
         set;
      }

      public DriveThruOptions DriveThru
      {
         get;
         set;
      }

      public FutureOrderingOptions FutureOrdering
      {
         get;
         set;
      }

      /// <summary>
      /// Declared virtual, so a derived class can override the accessors; the constructor's
      /// assignment to Kitchen then dispatches to that override before the derived constructor body
      /// has run.
      /// </summary>
      public virtual KitchenOptions Kitchen
      {
         get;
         set;
      }

      public LaborOptions Labor
      {
         get;
         set;
      }

      /// <summary>
      /// Typed as an interface, but both Read methods treat the value as the concrete
      /// LocationOptions class.
      /// </summary>
      public ILocationOptions Location
      {
         get;
         set;
      }

      public LoyaltyOptions Loyalty
      {
         get;
         set;
      }

      public OnlineOrderingOptions OnlineOrdering
      {
         get;
         set;
      }

      public OrderingOptions Ordering
      {
         get;
         set;
      }

      public PaymentOptions Payment
      {
         get;
         set;
      }

      public PrepaidItemOptions PrepaidItem
      {
         get;
         set;
      }

      public PrintingOptions Printing
      {
         get;
         set;
      }

      public PromotionOptions Promotion
      {
         get;
         set;
      }

      public SmsOptions Sms
      {
         get;
         set;
      }

      /// <summary>
      /// Inside this class a bare System resolves to this property before the System namespace, so
      /// any type from that namespace needs global::System here.
      /// </summary>
      public SystemOptions System
      {
         get;
         set;
      }

      /// <summary>
      /// Assigns a new instance to every group so that no property starts null; the order of
      /// assignments has no effect on either serialized form.
      /// </summary>
      public Options()
      {
         CompCard = new CompCardOptions();
         this.Customer = new CustomerOptions();
         CustomerDisplay = new CustomerDisplayOptions();
         CustomerPortal = new CustomerPortalOptions();
         DriveThru = new DriveThruOptions();
         FutureOrdering = new FutureOrderingOptions();
         Accounting = new AccountingOptions();
         Kitchen = new KitchenOptions();
         this.Labor = new LaborOptions();
         this.Location = new LocationOptions();
         this.Loyalty = new LoyaltyOptions();
         OnlineOrdering = new OnlineOrderingOptions();
         this.Ordering = new OrderingOptions();
         Payment = new PaymentOptions();
         PrepaidItem = new PrepaidItemOptions();
         Printing = new PrintingOptions();
         this.Promotion = new PromotionOptions();
         Sms = new SmsOptions();
         this.System = new SystemOptions();
      }

      /// <summary>
      /// Reads positionally, starting with Accounting, in exactly the order Write emits. Inserting,
      /// removing or moving a line here without the same change in Write shifts every later group
      /// and misreads existing data. Each result replaces the instance the constructor created.
      /// </summary>
      void ISerialize.Read(IReader reader)
      {
         Accounting = reader.ReadObject<AccountingOptions>();
         CompCard = reader.ReadObject<CompCardOptions>();
         this.Customer = reader.ReadObject<CustomerOptions>();
         CustomerDisplay = reader.ReadObject<CustomerDisplayOptions>();
         CustomerPortal = reader.ReadObject<CustomerPortalOptions>();
         DriveThru = reader.ReadObject<DriveThruOptions>();
         FutureOrdering = reader.ReadObject<FutureOrderingOptions>();
         Kitchen = reader.ReadObject<KitchenOptions>();
         this.Labor = reader.ReadObject<LaborOptions>();
         // Always materialized as LocationOptions, whatever implementation Location held before.
         this.Location = reader.ReadObject<LocationOptions>();
         this.Loyalty = reader.ReadObject<LoyaltyOptions>();
         OnlineOrdering = reader.ReadObject<OnlineOrderingOptions>();
         this.Ordering = reader.ReadObject<OrderingOptions>();
         Payment = reader.ReadObject<PaymentOptions>();
         PrepaidItem = reader.ReadObject<PrepaidItemOptions>();
         Printing = reader.ReadObject<PrintingOptions>();
         this.Promotion = reader.ReadObject<PromotionOptions>();
         Sms = reader.ReadObject<SmsOptions>();
         this.System = reader.ReadObject<SystemOptions>();
      }

      /// <summary>
      /// Defines the binary layout; it must stay line for line in step with ISerialize.Read above.
      /// </summary>
      void ISerialize.Write(IWriter writer)
      {
         writer.WriteObject(Accounting);
         writer.WriteObject(CompCard);
         writer.WriteObject(this.Customer);
         writer.WriteObject(CustomerDisplay);
         writer.WriteObject(CustomerPortal);
         writer.WriteObject(DriveThru);
         writer.WriteObject(FutureOrdering);
         writer.WriteObject(Kitchen);
         writer.WriteObject(this.Labor);
         writer.WriteObject(this.Location);
         writer.WriteObject(this.Loyalty);
         writer.WriteObject(OnlineOrdering);
         writer.WriteObject(this.Ordering);
         writer.WriteObject(Payment);
         writer.WriteObject(PrepaidItem);
         writer.WriteObject(Printing);
         writer.WriteObject(this.Promotion);
         writer.WriteObject(Sms);
         writer.WriteObject(this.System);
      }

      /// <summary>
      /// Each call passes the property's current value, normally the constructor-made instance, as
      /// the second argument, and whatever the reader returns replaces the property. The element
      /// names must match those used in IXmlSerialize.Write, or a saved document will not
      /// round-trip.
      /// </summary>
      void IXmlSerialize.Read(IXmlReader reader)
      {
         Accounting = reader.ReadObject("Accounting", Accounting);
         CompCard = reader.ReadObject("CompCard", CompCard);
         this.Customer = reader.ReadObject("Customer", this.Customer);
         CustomerDisplay = reader.ReadObject("CustomerDisplay", CustomerDisplay);
         CustomerPortal = reader.ReadObject("CustomerPortal", CustomerPortal);
         DriveThru = reader.ReadObject("DriveThru", DriveThru);
         FutureOrdering = reader.ReadObject("FutureOrdering", FutureOrdering);
         Kitchen = reader.ReadObject("Kitchen", Kitchen);
         this.Labor = reader.ReadObject("Labor", this.Labor);
         // The explicit cast throws InvalidCastException if Location holds some other
         // ILocationOptions implementation; a null value passes the cast.
         this.Location = reader.ReadObject("Location", (LocationOptions)this.Location);
         this.Loyalty = reader.ReadObject("Loyalty", this.Loyalty);
         OnlineOrdering = reader.ReadObject("OnlineOrdering", OnlineOrdering);
         this.Ordering = reader.ReadObject("Ordering", this.Ordering);
         Payment = reader.ReadObject("Payment", Payment);
         PrepaidItem = reader.ReadObject("PrepaidItem", PrepaidItem);
         Printing = reader.ReadObject("Printing", Printing);
         this.Promotion = reader.ReadObject("Promotion", this.Promotion);
         Sms = reader.ReadObject("Sms", Sms);
         this.System = reader.ReadObject("System", this.System);
      }

      /// <summary>
      /// Element names are the property names; renaming one here without the same change in
      /// IXmlSerialize.Read breaks loading of the written XML.
      /// </summary>
      void IXmlSerialize.Write(IXmlWriter writer)
      {
         writer.WriteObject("Accounting", Accounting);
         writer.WriteObject("CompCard", CompCard);
         writer.WriteObject("Customer", this.Customer);
         writer.WriteObject("CustomerDisplay", CustomerDisplay);
         writer.WriteObject("CustomerPortal", CustomerPortal);
         writer.WriteObject("DriveThru", DriveThru);
         writer.WriteObject("FutureOrdering", FutureOrdering);
         writer.WriteObject("Kitchen", Kitchen);
         writer.WriteObject("Labor", this.Labor);
         writer.WriteObject("Location", this.Location);
         writer.WriteObject("Loyalty", this.Loyalty);
         writer.WriteObject("OnlineOrdering", OnlineOrdering);
         writer.WriteObject("Ordering", this.Ordering);
         writer.WriteObject("Payment", Payment);
         writer.WriteObject("PrepaidItem", PrepaidItem);
         writer.WriteObject("Printing", Printing);
         writer.WriteObject("Promotion", this.Promotion);
         writer.WriteObject("Sms", Sms);
         writer.WriteObject("System", this.System);
      }
   }
}
