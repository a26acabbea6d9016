/*
 * Report data that holds an AddOnPurchasesByItemDetails dictionary. The dictionary is serialized
 * after the ReportData fields because Read and Write both call the base method before they touch
 * Details.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class AddOnPurchasesByItemData : ReportData
    {
        #region Properties

        public AddOnPurchasesByItemDetails Details { get; set; }

        #endregion

        #region Initialization

        public AddOnPurchasesByItemData()
        {
            Details = new AddOnPurchasesByItemDetails();
        }

        /// <summary>
        /// Takes the given dictionary by reference rather than copying it.
        /// </summary>
        public AddOnPurchasesByItemData(AddOnPurchasesByItemDetails details)
        {
            Details = details;
        }

        #endregion

        #region Serialization

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Reads Details only after the base fields, which mirrors the order in Write.
            Details = reader.ReadObject<AddOnPurchasesByItemDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }

        #endregion
    }
}
