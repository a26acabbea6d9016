using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Xml.Serialization;
using System.IO;

namespace SELVARA.Console
{
    public class Fleet_XMLCommand
    {
        public XmlSerializer xSerializer = null;
        public TextWriter str1;
        public StringBuilder sb = new StringBuilder();
        public XmlSerializerNamespaces ns = new XmlSerializerNamespaces();   //No namespace for finxml
        public TextReader str;
        /// <summary>
        /// XML string to class
        /// </summary>
        public FleetInfo XMLString_To_XMLObject(string  tbf)
        {
            FleetInfo mfleetcommand = new FleetInfo();
            if (!tbf.StartsWith("<"))
                return mfleetcommand;
            
            if (xSerializer == null)
            {
                try
                {
                    xSerializer = new XmlSerializer(typeof(FleetInfo));
                }
                catch
                {
                    return mfleetcommand;
                }
            }

            str = new StringReader(tbf);
            mfleetcommand = (FleetInfo)xSerializer.Deserialize(str);
            return mfleetcommand;
        }

        public Fleet_XMLCommand()
        {
            str1 = new StringWriter(sb);
        }

        /// <summary>
        /// Containing class to XML string
        /// </summary>
        public string XMLObject_To_XMLString(FleetInfo nCmd)
        {
            string mstr = "";
            lock (sb)
            {
                if (sb.Length > 0)
                    sb.Remove(0, sb.Length);
                if (xSerializer == null)
                {
                    try
                    {
                        xSerializer = new XmlSerializer(typeof(FleetInfo));
                    }
                    catch
                    {
                        return mstr;
                    }
                }

                ns.Add("", "");
                xSerializer.Serialize(str1, nCmd, ns);
                mstr = sb.ToString();
            }

            //Anything written before the FleetInfo element is skipped
            if (mstr.Contains("<FleetInfo>"))
            {
                mstr = mstr.Substring(mstr.IndexOf("<FleetInfo>"));
                mstr = mstr.Replace("\r", "").Replace("\n", "").Replace(">    <", "><").Replace(">  <", "><");
            }
            return mstr;
        }
    }

    public class PromptDetail
    {
        [XmlAttribute]
        public string type;
        [XmlAttribute]
        public string minval;
        [XmlAttribute]
        public string maxval;
        [XmlAttribute]
        public string minlen;
        [XmlAttribute]
        public string maxlen;
        [XmlAttribute]
        public string match;

        public PromptDetail()
        {
            type = "";
            minlen = "";
            maxlen = "";
            minval = "";
            maxval = "";
            match = "";
        }

        public string getPromptDetail()
        {
            return "Y-" + type + "-" + minval + "-" + maxval + "-" + minlen + "-" + maxlen + "-" + match;
        }

        public PromptDetail(string prompt_detail)
        {
            type = "";
            minlen = "";
            maxlen = "";
            minval = "";
            maxval = "";
            match = "";
            string[] PromptData = prompt_detail.Split('-');
            for (int i = 0; i < PromptData.Length; i++)
            {
                if (i == 1) type = PromptData[i];
                if (i == 2) minval = PromptData[i];
                if (i == 3) maxval = PromptData[i];
                if (i == 4) minlen = PromptData[i];
                if (i == 5) maxlen = PromptData[i];
                if (i == 6) match = PromptData[i];
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [DebuggerStepThrough]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [Serializable]
    [DesignerCategory("code")]
    public class Prompt
    {

        [XmlAttribute]
        public string id;

        [XmlAttribute]
        public string type;

        [XmlAttribute]
        public string minval;

        [XmlAttribute]
        public string maxval;

        [XmlAttribute]
        public string minlen;

        [XmlAttribute]
        public string maxlen;

        [XmlAttribute]
        public string match;

        [XmlAttribute]
        public string value;

        [XmlAttribute]
        public string name;

        [XmlAttribute]
        public string text;

        [XmlAttribute]
        public string DependsOnPromptId;

        [XmlAttribute]
        public string DependsOnPromptValue;

        [XmlAttribute]
        public string phase;

        [XmlAttribute]
        public string promptmode;

        [XmlAttribute]
        public string editmask;

        [XmlAttribute]
        public string PromptSource;

        [XmlAttribute]
        public string PromptLabel;



        public Prompt()
        {
        }

        public Prompt(string mid, string mtype, string mminval, string mmaxval, string mminlen, string mmaxlen, string mmatch)
        {
            if (mid != "")
                id = mid;
            if (mtype != "")
                type = mtype;
            if (mminval != "")
                minval = mminval;
            if (mmaxval != "")
                maxval = mmaxval;
            if (mminlen != "")
                minlen = mminlen;
            if (mmaxlen != "")
                maxlen = mmaxlen;
            if (mmatch != "")
                match = mmatch;
        }

        public Prompt(string mid, string mtype, string mminval, string mmaxval, string mminlen, string mmaxlen, string mmatch, string mname)
        {
            if (mid != "")
                id = mid;
            if (mtype != "")
                type = mtype;
            if (mminval != "")
                minval = mminval;
            if (mmaxval != "")
                maxval = mmaxval;
            if (mminlen != "")
                minlen = mminlen;
            if (mmaxlen != "")
                maxlen = mmaxlen;
            if (mmatch != "")
                match = mmatch;
            if (mname != "")
                name = mname;
        }

        public Prompt(string mid, string mtype, string mminval, string mmaxval, string mminlen, string mmaxlen, string mmatch, string mmask, string mname)
        {
            if (mid != "")
                id = mid;
            if (mtype != "")
                type = mtype;
            if (mminval != "")
                minval = mminval;
            if (mmaxval != "")
                maxval = mmaxval;
            if (mminlen != "")
                minlen = mminlen;
            if (mmaxlen != "")
                maxlen = mmaxlen;
            if (mmatch != "")
                match = mmatch;
            if (mmask != "")
                editmask = mmask;
            if (mname != "")
                name = mname;
        }

        public Prompt(string mid, string mvalue)
        {
            if (mid != "")
                id = mid;
            if (mvalue != "")
                value = mvalue;
        }

        public Prompt(string mid, string mvalue, string mname)
        {
            if (mid != "")
                id = mid;
            if (mvalue != "")
                value = mvalue;
            if (mname != "")
                name = mname;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [DebuggerStepThrough]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [Serializable]
    [DesignerCategory("code")]
    public class Ftype
    {

        [XmlAttribute]
        public string id;

        [XmlAttribute]
        public string qty;

        [XmlAttribute]
        public string amt;

        [XmlAttribute]
        public string price;

        [XmlAttribute]
        public string serv;

        [XmlAttribute]
        public string fuse;

        [XmlAttribute]
        public string DiscInd;

        [XmlAttribute]
        public string DiscAmt;

        [XmlAttribute]
        public string TaxIncl;

        [XmlAttribute]
        public string GSTAmt;

        [XmlAttribute]
        public string PSTAmt;

        [XmlAttribute]
        public string TaxRate;

        [XmlAttribute]
        public string TaxType;

        [XmlAttribute]
        public string pump;

        [XmlAttribute]
        public bool prodDisallowed;

        [XmlAttribute]
        public string repricetype;

        [XmlAttribute]
        public string groupId;

        [XmlAttribute]
        public string HSTAmt;

        [XmlAttribute]
        public string desc;

        [XmlAttribute]
        public string DiscAmt2;

        [XmlAttribute]
        public string grade;

        public Ftype()
        {
        }

        public Ftype(string mid, string mqty, string mamt)
        {
            if (mid != "")
                id = mid;
            if (mqty != "")
                qty = mqty;
            if (mamt != "")
                amt = mamt;
        }

        public Ftype(string mid, string mqty, string mamt, bool disallowed)
        {
            if (mid != "")
                id = mid;
            if (mqty != "")
                qty = mqty;
            if (mamt != "")
                amt = mamt;
            prodDisallowed = disallowed;
        }

        public Ftype(string mid, string mqty, string mprice, string mamt, string mgstamt)
        {
            if (mid != "")
                id = mid;
            if (mqty != "" && mqty != "0")
                qty = mqty;
            if (mamt != "" && mamt != "0")
                amt = mamt;
            if (mgstamt != "" && mgstamt != "0")
                GSTAmt = mgstamt;
            if (mprice != "" && mprice != "0")
                price = mprice;
        }

        public Ftype(string mid, string mqty, string mprice, string mamt, string mgstamt, string mserv, string mfuse)
        {
            if (mid != "")
                id = mid;
            if (mqty != "" && mqty != "0")
                qty = mqty;
            if (mamt != "" && mamt != "0")
                amt = mamt;
            if (mgstamt != "" && mgstamt != "0")
                GSTAmt = mgstamt;
            if (mprice != "" && mprice != "0")
                price = mprice;
            if (mserv != "" && mserv != "0")
                serv = mserv;
            if (mfuse != "" && mfuse != "0")
                fuse = mfuse;
        }

        public Ftype(string mid, string mqty, string mamt, string mgstamt)
        {
            if (mid != "")
                id = mid;
            if (mqty != "" && mqty != "0")
                qty = mqty;
            if (mamt != "" && mamt != "0")
                amt = mamt;
            if (mgstamt != "" && mgstamt != "0")
                GSTAmt = mgstamt;
        }

        public Ftype(string mid, string mqty, string mprice, string mamt, string mgstamt, string mTaxIncl)
        {
            if (mid != "")
                id = mid;
            if (mqty != "" && mqty != "0")
                qty = mqty;
            if (mamt != "" && mamt != "0")
                amt = mamt;
            if (mgstamt != "" && mgstamt != "0")
                GSTAmt = mgstamt;
            if (mprice != "" && mprice != "0")
                price = mprice;
            if (mTaxIncl != "" && mTaxIncl != "0")
                TaxIncl = mTaxIncl;
        }

        public Ftype(string mid, string mqty, string mprice, string mamt, string mgstamt, string mTaxIncl, string ftypeuse, string mservtype)
        {
            if (mid != "")
                id = mid;
            if (mqty != "" && mqty != "0")
                qty = mqty;
            if (mamt != "" && mamt != "0")
                amt = mamt;
            if (mgstamt != "" && mgstamt != "0")
                GSTAmt = mgstamt;
            if (mprice != "" && mprice != "0")
                price = mprice;
            if (mTaxIncl != "" && mTaxIncl != "0")
                TaxIncl = mTaxIncl;
            if (ftypeuse != "" && ftypeuse != "0")
                fuse = ftypeuse;
            if (mservtype != "")
                serv = mservtype;
        }

        //Product DiscAmt from Customer
        public Ftype(string mid, string mqty, string mprice, string mamt, string mgstamt, string mTaxIncl, string ftypeuse, string mservtype, string mDiscAmt)
        {
            if (mid != "")
                id = mid;
            if (mqty != "" && mqty != "0")
                qty = mqty;
            if (mamt != "" && mamt != "0")
                amt = mamt;
            if (mgstamt != "" && mgstamt != "0")
                GSTAmt = mgstamt;
            if (mprice != "" && mprice != "0")
                price = mprice;
            if (mTaxIncl != "" && mTaxIncl != "0")
                TaxIncl = mTaxIncl;
            if (ftypeuse != "" && ftypeuse != "0")
                fuse = ftypeuse;
            if (mservtype != "")
                serv = mservtype;
            if (mDiscAmt != "")
                DiscAmt = mDiscAmt;
        }

        public Ftype(string mid, string mqty, string mprice, string mamt, string mgstamt, string mTaxIncl, string ftypeuse, string mservtype, string mDiscAmt, string mpump)
        {
            if (mid != "")
                id = mid;
            if (mqty != "" && mqty != "0")
                qty = mqty;
            if (mamt != "" && mamt != "0")
                amt = mamt;
            if (mgstamt != "" && mgstamt != "0")
                GSTAmt = mgstamt;
            if (mprice != "" && mprice != "0")
                price = mprice;
            if (mTaxIncl != "" && mTaxIncl != "0")
                TaxIncl = mTaxIncl;
            if (ftypeuse != "" && ftypeuse != "0")
                fuse = ftypeuse;
            if (mservtype != "")
                serv = mservtype;
            if (mDiscAmt != "")
                DiscAmt = mDiscAmt;
            if (mpump != "")
                pump = mpump;
        }



    }
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [DebuggerStepThrough]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [Serializable]
    [DesignerCategory("code")]
    public class Merch
    {

        [XmlAttribute]
        public string id;

        [XmlAttribute]
        public string qty;

        [XmlAttribute]
        public string desc;

        [XmlAttribute]
        public string amt;

        [XmlAttribute]
        public string DiscInd;

        [XmlAttribute]
        public string DiscAmt;

        [XmlAttribute]
        public string TaxIncl;

        [XmlAttribute]
        public string GSTAmt;

        [XmlAttribute]
        public string PSTAmt;

        [XmlAttribute]
        public string HSTAmt;

        [XmlAttribute]
        public string description;

        [XmlAttribute]
        public string TaxRate;  //CA Tax Override

        [XmlAttribute]
        public string TaxType;  //CA Tax Override

        [XmlAttribute]
        public string groupId;

        [XmlAttribute]
        public string DiscAmt2;

        [XmlAttribute]
        public string PromptReq;

        public Merch()
        {
        }

        public Merch(string mid, string mqty, string mamt)
        {
            if (mid != "")
                id = mid;
            if (mqty != "" && mqty != "0")
                qty = mqty;
            if (mamt != "" && mamt != "0")
                amt = mamt;
        }

        public Merch(string mid, string mqty, string mamt, string mgstamt)
        {
            if (mid != "")
                id = mid;
            if (mqty != "" && mqty != "0")
                qty = mqty;
            if (mamt != "" && mamt != "0")
                amt = mamt;
            if (mgstamt != "" && mgstamt != "0")
                GSTAmt = mgstamt;
        }

        public Merch(string mid, string mqty, string mamt, string mgstamt, string mTaxIncl)
        {
            if (mid != "")
                id = mid;
            if (mqty != "")
                qty = mqty;
            if (mamt != "")
                amt = mamt;
            if (mgstamt != "")
                GSTAmt = mgstamt;
            if (mTaxIncl != "")
                TaxIncl = mTaxIncl;
        }

        public Merch(string mid, string mqty, string mamt, string mgstamt, string mTaxIncl, string mDesc)
        {
            if (mid != "")
                id = mid;
            if (mqty != "")
                qty = mqty;
            if (mamt != "")
                amt = mamt;
            if (mgstamt != "")
                GSTAmt = mgstamt;
            if (mTaxIncl != "")
                TaxIncl = mTaxIncl;
            if (mDesc != "")
                desc = mDesc;
        }

        public Merch(string mid, string mqty, string mamt, string mgstamt, string mTaxIncl, string mDesc, string mDiscAmt)
        {
            if (mid != "")
                id = mid;
            if (mqty != "")
                qty = mqty;
            if (mamt != "")
                amt = mamt;
            if (mgstamt != "")
                GSTAmt = mgstamt;
            if (mTaxIncl != "")
                TaxIncl = mTaxIncl;
            if (mDesc != "")
                desc = mDesc;
            if (mDiscAmt != "")
                DiscAmt = mDiscAmt;
        }

    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [DebuggerStepThrough]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [Serializable]
    [DesignerCategory("code")]
    public class Group
    {

        /// <remarks/>
        [XmlAttribute]
        public string id;

        /// <remarks/>
        [XmlAttribute]
        public string qty;

        /// <remarks/>
        [XmlAttribute]
        public string amt;

        /// <remarks/>
        [XmlAttribute]
        public string PromptReq;

        public Group()
        {
        }

        public Group(string mid, string mqty, string mamt)
        {
            if (mid != "")
                id = mid;
            if (mqty != "" && mqty != "0")
                qty = mqty;
            if (mamt != "" && mamt != "0")
                amt = mamt;
        }

        public Group(string mid, string mqty, string mamt, string promptReq)
        {
            if (mid != "")
                id = mid;
            if (mqty != "" && mqty != "0")
                qty = mqty;
            if (mamt != "" && mamt != "0")
                amt = mamt;
            if (promptReq != "")
                PromptReq = promptReq;
        }

    }

    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    [DebuggerStepThrough]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [Serializable]
    [DesignerCategory("code")]
    public class Discount
    {
        [XmlAttribute]
        public string discountID;

        [XmlAttribute]
        public string discountName;

        [XmlAttribute]
        public bool byAmount;

        [XmlAttribute]
        public bool byPercent;

        [XmlAttribute]
        public double discountValue;

        [XmlAttribute]
        public bool printYN;

        public Discount()
        {
            discountID = string.Empty;
            discountName = string.Empty;
            byAmount = true;
            byPercent = false;
            discountValue = 0;
            printYN = false;
        }

        public Discount(string ID, string name)
        {
            if (ID != string.Empty)
                discountID = ID;
            if (name != string.Empty)
                discountName = name;
            byAmount = true;
            byPercent = false;
            discountValue = 0;
            printYN = false;
        }
    }

    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    [DebuggerStepThrough]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [Serializable]
    [DesignerCategory("code")]
    public class FleetInfoPriceUpdateList
    {
        [XmlElement]
        public PriceUpdate[] PriceUpdate;

        public FleetInfoPriceUpdateList()
        {
            PriceUpdate = null;
        }

        public FleetInfoPriceUpdateList(PriceUpdate[] pPriceUpdate)
        {
            if (pPriceUpdate.Length > 0)
            {
                this.PriceUpdate = pPriceUpdate;
            }
        }
    }

    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    [DebuggerStepThrough]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [Serializable]
    [DesignerCategory("code")]
    public class PriceUpdate
    {
        [XmlAttribute]
        public string id;

        [XmlElement]
        public Price[] Price;

        public PriceUpdate()
        {
            id = string.Empty;
            Price = null;
        }

        public PriceUpdate(string sId, Price[] pPrices)
        {
            if (!string.IsNullOrEmpty(sId) && pPrices != null && pPrices.Length > 0)
            {
                id = sId;
                Price = pPrices;
            }
        }
    }

    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    [DebuggerStepThrough]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [Serializable]
    [DesignerCategory("code")]
    public class Price
    {
        [XmlAttribute]
        public string cash;

        [XmlAttribute]
        public string credit;

        [XmlAttribute]
        public string serv;

        public Price()
        {
            cash = string.Empty;
            credit = string.Empty;
            serv = string.Empty;
        }

        public Price(string dCash, string dCredit, string sServiceType)
        {
            if (!string.IsNullOrEmpty(sServiceType))
                serv = sServiceType;
            cash = dCash;
            credit = dCredit;
        }
    }
}
