/*
 * Turns an optional additional amount, a partial-authorization flag and hold information into the
 * AddtlAmtGrp message structure. It returns null when none of the three was supplied, so the group
 * can be left out of the request.
 */
namespace Syrator.Payment.DrameMex.Groups
{
    public class AdditionalAmountsGroup : DrameMexGroup
    {
        public decimal AdditionalAmount { get; set; }
        
        public AddAmtTypeType AdditionalAmountType { get; set; }
        
        public bool AdditionalAmountTypeSpecified { get; set; }
        
        public string HoldInfo { get; set; }
        
        public bool PartialAuthorizationApprovalCapabilitiesSpecified { get; set; }
        
        public AddtlAmtGrp GetDrameMexStructure()
        {
            // Only these three inputs decide whether the group exists, so an amount set without
            // AdditionalAmountTypeSpecified is ignored.
            if ((!this.AdditionalAmountTypeSpecified && (!this.PartialAuthorizationApprovalCapabilitiesSpecified && (this.HoldInfo == null))))
            {
                return null;
            }
            else
            {
                AddtlAmtGrp addtlAmtGrp = new AddtlAmtGrp() {
                        AddAmtTypeSpecified = this.AdditionalAmountTypeSpecified};
                if (this.AdditionalAmountTypeSpecified)
                {
                    // The amount is ten digits of cents with truncation, e.g. 12.345 becomes 1234
                    // and then 0000001234, and the currency code that follows is fixed at 840.
                    addtlAmtGrp.AddAmt = DecimalToNDigits(10, this.AdditionalAmount);
                    addtlAmtGrp.AddAmtCrncy = "840";
                    addtlAmtGrp.AddAmtType = this.AdditionalAmountType;
                }
                addtlAmtGrp.PartAuthrztnApprvlCapabltSpecified = this.PartialAuthorizationApprovalCapabilitiesSpecified;
                // When the flag is set, the capability value is always Item1, and no other value
                // is offered.
                if (this.PartialAuthorizationApprovalCapabilitiesSpecified)
                {
                    addtlAmtGrp.PartAuthrztnApprvlCapablt = PartAuthrztnApprvlCapabltType.Item1;
                }

                if ((this.HoldInfo != null))
                {
                    addtlAmtGrp.HoldInfo = this.HoldInfo;
                }

                return addtlAmtGrp;
            }
        }
    }
}
