/*
 * Report data that holds an AddOnPurchasesByPromotionDetails dictionary. The dictionary is
 * serialized right after the ReportData fields, since both Read and Write call the base method
 * first.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class AddOnPurchasesByPromotionData : ReportData
    {
        #region Properties

        public AddOnPurchasesByPromotionDetails Details { get; set; }

        #endregion

        #region Initialization

        public AddOnPurchasesByPromotionData()
        {
            Details = new AddOnPurchasesByPromotionDetails();
        }

        /// <summary>
        /// Keeps the caller's dictionary itself, not a copy.
        /// </summary>
        public AddOnPurchasesByPromotionData(AddOnPurchasesByPromotionDetails details)
        {
            Details = details;
        }

        #endregion

        #region Serialization

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Must follow base.Read so that the stream lines up with Write.
            Details = reader.ReadObject<AddOnPurchasesByPromotionDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }

        #endregion
    }
}
