using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Tip prompt buttons and prompt lines; the three percentages are fixed here and not computed
    /// from the order.
    /// </summary>
    public class FormEntryPlaceholders
    {
        [System.Xml.Serialization.XmlElement("ph")]
        public List<PH> PhList { get; set; }

        public FormEntryPlaceholders()
        {
            PhList = new List<PH>();
            populatePHElementsForFormEntryRequest();
        }

        private void populatePHElementsForFormEntryRequest()
        {
            // These buttons have empty values, so the form supplies their text; button 4 is
            // hidden.
            PhList.Add(new PH("btn1","","show"));
            PhList.Add(new PH("btn2","","show"));
            PhList.Add(new PH("btn3","","show"));
            PhList.Add(new PH("btn4","Other","hide"));
            PhList.Add(new PH("btn5","No Tip","show"));
            PhList.Add(new PH("PROMPTLINE2", "15%" ));
            PhList.Add(new PH("PROMPTLINE3", "18%"));
            PhList.Add(new PH("PROMPTLINE4", "20%"));
        }

    }
}
