/*
 * Groups the printing settings into nested option objects plus one flag,
 * GenerateRegisterDailySalesReport, which defaults to true. Binary serialization is positional, so
 * Read and Write must list the members in the same order. XML reading differs from the other
 * groups for Checkout: a missing element is replaced by an instance with PrintTipsReceived set to
 * true rather than by the constructor's plain instance.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
   /// <summary>
   /// Provides printing related options.
   /// </summary>
   [Serializable]
   public class PrintingOptions : ISerialize, IXmlSerialize
   {
      public CheckoutOptions Checkout { get; set; }

      public ChitOptions Chit { get; set; }

      public CreditVoucherOptions Credit { get; set; }

      public ElectronicReceiptOptions ElectronicReceipt { get; set; }

      [XmlSerializeDefault("true")]
      public bool GenerateRegisterDailySalesReport { get; set; }

      public GiftCardVoucherOptions GiftCardVoucher { get; set; }

      public CheckOptions Receipt { get; set; }

      public PrintingOptions()
      {
         Checkout = new CheckoutOptions();
         Chit = new ChitOptions();
         Credit = new CreditVoucherOptions();
         ElectronicReceipt = new ElectronicReceiptOptions();
         GenerateRegisterDailySalesReport = true;
         GiftCardVoucher = new GiftCardVoucherOptions();
         Receipt = new CheckOptions();
      }

      /// <summary>
      /// The order here must match ISerialize.Write exactly; unlike the XML path, there is no
      /// fallback for Checkout.
      /// </summary>
      void ISerialize.Read(IReader reader)
      {
         Checkout = reader.ReadObject<CheckoutOptions>();
         Chit = reader.ReadObject<ChitOptions>();
         Credit = reader.ReadObject<CreditVoucherOptions>();
         ElectronicReceipt = reader.ReadObject<ElectronicReceiptOptions>();
         GenerateRegisterDailySalesReport = reader.ReadBoolean();
         GiftCardVoucher = reader.ReadObject<GiftCardVoucherOptions>();
         Receipt = reader.ReadObject<CheckOptions>();
      }

      void ISerialize.Write(IWriter writer)
      {
         writer.WriteObject(Checkout);
         writer.WriteObject(Chit);
         writer.WriteObject(Credit);
         writer.WriteObject(ElectronicReceipt);
         writer.WriteBoolean(GenerateRegisterDailySalesReport);
         writer.WriteObject(GiftCardVoucher);
         writer.WriteObject(Receipt);
      }

      void IXmlSerialize.Read(IXmlReader reader)
      {
         // Passes null rather than the current instance, so a document without a Checkout element
         // leaves Checkout null until the check below.
         Checkout = reader.ReadObject<CheckoutOptions>("Checkout", null);
         Chit = reader.ReadObject("Chit", Chit);
         Credit = reader.ReadObject("Credit", Credit);
         ElectronicReceipt = reader.ReadObject("ElectronicReceipt", ElectronicReceipt);
         // The default of true matches the value the constructor sets.
         GenerateRegisterDailySalesReport = reader.ReadBoolean("GenerateRegisterDailySalesReport", true);
         GiftCardVoucher = reader.ReadObject("GiftCardVoucher", GiftCardVoucher);
         Receipt = reader.ReadObject("Receipt", Receipt);

         // Replaces a missing Checkout with one that has PrintTipsReceived set to true, so an
         // older XML document still prints tips, unlike a newly constructed PrintingOptions.
         if (Checkout == null)
         {
            Checkout = new CheckoutOptions{PrintTipsReceived = true};
         }
      }

      /// <summary>
      /// Element names must equal those read in IXmlSerialize.Read; Checkout is always written, so
      /// the fallback applies only to documents lacking it.
      /// </summary>
      void IXmlSerialize.Write(IXmlWriter writer)
      {
         writer.WriteObject("Checkout", Checkout);
         writer.WriteObject("Chit", Chit);
         writer.WriteObject("Credit", Credit);
         writer.WriteObject("ElectronicReceipt", ElectronicReceipt);
         writer.WriteBoolean("GenerateRegisterDailySalesReport", GenerateRegisterDailySalesReport, true);
         writer.WriteObject("GiftCardVoucher", GiftCardVoucher);
         writer.WriteObject("Receipt", Receipt);
      }
   }
}
