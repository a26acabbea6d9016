/*
 * Lets a request record's IxSpare14 text field be read and written as a FleetInfo object. Reading
 * parses the text through a Fleet_XMLCommand, created on first use, but only when the text
 * contains "FleetInfo". Otherwise it returns null. Writing serializes the object, removes the
 * UTF-16 XML declaration and sets the Fleet option flag to match.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using SELVARA.Console;

namespace SELVARA.Console
{
    public class FleetClass
    {
        FipayPin_RecFormat req_hash = null;

        public FleetClass(FipayPin_RecFormat m_req_hash)
        {
            req_hash = m_req_hash;
        }

        Fleet_XMLCommand mFleet_XMLCommand = null;
        /// <summary>
        /// Builds the converter once, then reuses it for every later get and set.
        /// </summary>
        void FleetSet_FleetTranslate()
        {
            if (mFleet_XMLCommand == null)
                mFleet_XMLCommand = new Fleet_XMLCommand();
        }
        
        public FleetInfo FleetData
        {
            get
            {
                if (!req_hash.GetString(FIPAY_ENUM.IxSpare14).Contains("FleetInfo"))
                    return null;
                FleetSet_FleetTranslate();
                return mFleet_XMLCommand.XMLString_To_XMLObject(req_hash.GetString(FIPAY_ENUM.IxSpare14));
            }
            set
            {
                if (value == null)
                {
                    // A null value clears both the Fleet flag and the stored XML text.
                    req_hash.IxOptions_Set(FIPAY_IXOPTIONS.Fleet, false);
                    req_hash[FIPAY_ENUM.IxSpare14] = null;
                }
                else
                {
                    FleetSet_FleetTranslate();
                    try
                    {
                        string s = mFleet_XMLCommand.XMLObject_To_XMLString(value);
                        req_hash[FIPAY_ENUM.IxSpare14] = s.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "");
                    }
                    catch { }
                    req_hash.IxOptions_Set(FIPAY_IXOPTIONS.Fleet, true);
                }
            }
        }
        public void FleetCard_Add_Product(List<Ftype> allProducts)
        {
            // When only products are sent in xml (without details),
            // below xml structure is used
            FleetInfo fleetInfoObj = new FleetInfo();
            FleetInfoSale fleetInfoSaleObj = new FleetInfoSale();
            // Puts the products in a single sale item. Assigning FleetData then serializes it into
            // the request.
            fleetInfoObj.Items = new object[] { fleetInfoSaleObj };
            fleetInfoSaleObj.Ftype = allProducts.ToArray();
            FleetData = fleetInfoObj;
          }

    }
}
