/*
 * Fills the customer AVS billing address and postal code, and always returns a group even when
 * both are empty.
 */
namespace Syrator.Payment.DrameMex.Groups
{
    public class CustomerInfoGroup : DrameMexGroup
    {
        
        public string AVSBillingAddr { get; set; }

        public string AVSBillingPostalCode { get; set; }

        public CustInfoGrp GetDrameMexStructure()
        {
            CustInfoGrp custInfoGrp = new CustInfoGrp();
            if (!string.IsNullOrEmpty(this.AVSBillingAddr))
            {
                custInfoGrp.AVSBillingAddr = this.AVSBillingAddr;
                // When an address is given without a postal code, the postal code is set to an
                // empty string instead of staying null.
                if (string.IsNullOrEmpty(this.AVSBillingPostalCode))
                {
                    custInfoGrp.AVSBillingPostalCode = "";
                }
            }

            if (!string.IsNullOrEmpty(this.AVSBillingPostalCode))
            {
                custInfoGrp.AVSBillingPostalCode = this.AVSBillingPostalCode;
            }

            return custInfoGrp;
        }
    }
}
