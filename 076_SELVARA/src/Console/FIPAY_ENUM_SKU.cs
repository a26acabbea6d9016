using System;

namespace SELVARA.Console
{
    /// <summary>
    /// Positions in an item-detail record. The IxNN placeholders keep each name equal to its value,
    /// so Ix33 is 33 and IxProductCode is 34. Max is 55.
    /// </summary>
    public enum FIPAY_ENUM_SKU : int
    {
        IxCmd = 0, /* Command indicator 02 Base on the 791abitmap1  Aq:ABIT OR CONVERT:PRIMARY OR SECONDARY */
        IxSeqNo, /* Sequence No:04 This field contains 0001 for PRIMARY and 0002 for SECONDARY */
        IxTotalItems, /* Total Items on the transaction 04 Tally of the item sent in the transaction */
        IxActionCode, /* Action Code: 02 Sale/Void/Refund/other types of transactions based on the input data */
        Ix4,
        IxDebitCredit, /* Debit Credit       02 */
        Ix6,
        IxStoreNumber, /* Store Number      05 */
        IxTerminalNumber, /* Terminal Number   02 */
        IxTranType, /* Transaction Type  03 */
        Ix10,
        Ix11,
        Ix12,    
        Ix13,
        Ix14,
        Ix15,
        Ix16,
        /// <summary>
        /// Alias of Ix16. Ix17 still follows on from 16, so nothing after this line shifts.
        /// </summary>
        IxTransNumber = 16,    
        Ix17,
        Ix18,
        Ix19,
        Ix20,
        Ix21,
        Ix22,
        Ix23,
        Ix24,
        Ix25,
        Ix26,
        Ix27,
        Ix28,
        Ix29,
        Ix30,
        Ix31,
        Ix32,
        Ix33,
        IxProductCode, /* Product Code: 19 This field is to contain a custom designed product code      */
        IxSKUNumber,/* SKU Number: 06 */
        IxSKUDesc,/* SKU Description: 20 */
        IxItemQty,/* Item Quantity: 06 */
        IxUnitPrice,/* Unit Price: 08 */
        IxUnitMeasure,/* Unit Measure (UOM): 12 */
        IxVAT,/* VAT Value: 08 */
        IxRate,/* VAT Rate: 06 */
        IxDiscountAmt,/* Discount: 08 */
        IxDeptCode,/* Department Code : 04 */
        IxInvoiceLineNum,/* Invoice Line Number: 06 Dependend on the ABit value entered */
        IxCustomerPOLineNum,/* Customer PO Line Number: 08 */
        IxCustomerSKU,/* Customer SKU: 30 */
        IxCustomerItemDesc,/* Customer Item Desc: 100 */
        IxCustomerUnitPrice,/* Customer Unit Price: 12 */
        IxCustomerUOM,/* Customer UOM: 20 */
        Ix50,
        Ix51,
        Ix52,
        IxDye, /* Dye Flag: 02 If the merchandise is stained */
        IxDyeFile, /* Dye File: 10 if there was a stain on the product the file dumps out */
        Max
    }
}
