/*
 * Carries one request as six string fields, among them a transaction type, a timestamp and an
 * encryption flag; each starts null.
 */
namespace ServiceManager.UtilityManager
{
    public class CCTREQUESTDATA
    {
        public string TXNTYPE { get; set; }

        public string DATETIME { get; set; }

        public string ENCFLAG { get; set; }

        public string TXNDETAILS { get; set; }

        public string ADDITIONALINFO { get; set; }

        public string SMDATA { get; set; }
    }
}
