/*
 * Report data that carries one AddOnPurchasesByDiscountDetails dictionary after whatever
 * ReportData serializes. Read and Write both call the base first, so the base fields come before
 * Details in the stream.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class AddOnPurchasesByDiscountData : ReportData
    {
        #region Properties

        public AddOnPurchasesByDiscountDetails Details { get; set; }

        #endregion

        #region Initialization

        public AddOnPurchasesByDiscountData()
        {
            Details = new AddOnPurchasesByDiscountDetails();
        }

        /// <summary>
        /// Keeps a reference to the caller's dictionary, so later changes to that dictionary show
        /// up here.
        /// </summary>
        public AddOnPurchasesByDiscountData(AddOnPurchasesByDiscountDetails details)
        {
            Details = details;
        }

        #endregion

        #region Serialization

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<AddOnPurchasesByDiscountDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }

        #endregion
    }
}
