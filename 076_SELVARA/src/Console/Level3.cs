/*
 * Models Level3 line-item detail: a request holds a list of item records, and each record keeps
 * its fields as strings.
 */
using System;
using System.Collections.Generic;

namespace SELVARA.Console
{
    public class Level3Request
    {
        #region Property Members

        /// <summary>
        /// Starts as null; nothing here creates the list, so callers must assign it before adding
        /// items.
        /// </summary>
        public IList<Level3Data> Level3Data
        {
            get;
            set;
        }

        #endregion Property Members

        
    }

    public class Level3Data
    {
        public Level3Data()
        {
        }
        /// <summary>
        /// Positional order is sequence, code, description, quantity, unit measure, cost, discount,
        /// VAT. Swapping two arguments goes unnoticed because all of them are strings.
        /// </summary>
        public Level3Data(string seqParam, 
            string codeParam, 
            string descParam, 
            string quantityParam,
            string unitmeasureParam,
            string costParam,
            string discountParam,
            string vatParam)
        {
            this.IxSeqNoField = seqParam;
            this.IxProductCodeField = codeParam;
            this.IxItemDescField = descParam;
            this.IxItemQuantityField = quantityParam;
            this.IxUnitMeasureField = unitmeasureParam;
            this.IxUnitCostField = costParam;
            this.IxDiscountField = discountParam;
            this.IxVATField = vatParam;
        }

        #region Property Members

        /// <summary>
        /// All values stay as unparsed strings, so no numeric rules, ranges or rounding apply here.
        /// Any format checking is left to whoever reads them.
        /// </summary>
        string IxSeqNoField;
        string IxProductCodeField;
        string IxItemQuantityField;
        string IxItemDescField;
        string IxUnitMeasureField;
        string IxUnitCostField;
        string IxDiscountField;
        string IxVATField;

        public string IxSeqNo
        {
            get { return IxSeqNoField; }
            set { IxSeqNoField = value; }
        }

        /// <summary>
        /// Reads and writes IxProductCodeField, so the public name and the backing field name
        /// differ.
        /// </summary>
        public string IxItemCode
        {
            get { return IxProductCodeField; }
            set { IxProductCodeField = value; }
        }

        public string IxItemDesc
        {
            get { return IxItemDescField; }
            set { IxItemDescField = value; }
        }

        public string IxItemQuantity
        {
            get { return IxItemQuantityField; }
            set { IxItemQuantityField = value; }
        }

        public string IxUnitMeasure
        {
            get { return IxUnitMeasureField; }
            set { IxUnitMeasureField = value; }
        }

        public string IxUnitCost
        {
            get { return IxUnitCostField; }
            set { IxUnitCostField = value; }
        }
        
        public string IxDiscount
        {
            get { return IxDiscountField; }
            set { IxDiscountField = value; }
        }

        public string IxVAT
        {
            get { return IxVATField; }
            set { IxVATField = value; }
        }
        #endregion Property Members
    }
}
