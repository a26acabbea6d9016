/*
 * Plain data classes forming a three-level tree with no logic. ClAIDProcessing holds one object
 * per processor, each processor holds one object per card brand, and each brand holds a list of
 * Data entries carrying an AID string. The brand types are shared, so the same Visa or MasterCard
 * shape appears under every processor. Every property is an auto-property with no default, so any
 * level left unassigned stays null and readers must check before walking down.
 */
using System.Collections.Generic;

namespace FormFactorManager.BTHandler
{
    /// <summary>
    /// One entry in a brand's list. All six values are kept as strings, and nothing here checks
    /// their format or ties the other five fields to the AID.
    /// </summary>
    public class Data
    {
        public string AID { get; set; }
        public string OnlinePin { get; set; }
        public string OfflinePin { get; set; }
        public string Signature { get; set; }
        public string NoCVM { get; set; }
        public string CDCVM { get; set; }
    }

    public class Visa
    {
        /// <summary>
        /// Null until assigned, so a missing list and an empty list are different states for any
        /// code that reads it.
        /// </summary>
        public List<Data> Data { get; set; }
    }

    public class MasterCard
    {
        public List<Data> Data { get; set; }
    }

    public class Amex
    {
        public List<Data> Data { get; set; }
    }

    public class Discover
    {
        public List<Data> Data { get; set; }
    }

    public class CUP
    {
        public List<Data> Data { get; set; }
    }

    public class DNA
    {
        public List<Data> Data { get; set; }
    }

    public class JCB
    {
        public List<Data> Data { get; set; }
    }

    /// <summary>
    /// FDMS, TSYS, CHASE, Elavon and Cardnet carry the same seven brand properties, while Moneris
    /// adds Interac.
    /// </summary>
    public class FDMS
    {
        public Visa Visa { get; set; }
        public MasterCard MasterCard { get; set; }
        public Amex Amex { get; set; }
        public Discover Discover { get; set; }
        public CUP CUP { get; set; }
        public DNA DNA { get; set; }
        public JCB JCB { get; set; }
    }

    public class TSYS
    {
        public Visa Visa { get; set; }
        public MasterCard MasterCard { get; set; }
        public Amex Amex { get; set; }
        public Discover Discover { get; set; }
        public CUP CUP { get; set; }
        public DNA DNA { get; set; }
        public JCB JCB { get; set; }
    }

    public class CHASE
    {
        public Visa Visa { get; set; }
        public MasterCard MasterCard { get; set; }
        public Amex Amex { get; set; }
        public Discover Discover { get; set; }
        public CUP CUP { get; set; }
        public DNA DNA { get; set; }
        public JCB JCB { get; set; }
    }

    public class Elavon
    {
        public Visa Visa { get; set; }
        public MasterCard MasterCard { get; set; }
        public Amex Amex { get; set; }
        public Discover Discover { get; set; }
        public CUP CUP { get; set; }
        public DNA DNA { get; set; }
        public JCB JCB { get; set; }
    }

    public class Cardnet
    {
        public Visa Visa { get; set; }
        public MasterCard MasterCard { get; set; }
        public Amex Amex { get; set; }
        public Discover Discover { get; set; }
        public CUP CUP { get; set; }
        public DNA DNA { get; set; }
        public JCB JCB { get; set; }
    }

    /// <summary>
    /// This brand type is used only under Moneris, and its list has the same Data shape as the
    /// other brands.
    /// </summary>
    public class Interac
    {
        public List<Data> Data { get; set; }
    }

    public class Moneris
    {
        public Visa Visa { get; set; }
        public MasterCard MasterCard { get; set; }
        public Amex Amex { get; set; }
        public Discover Discover { get; set; }
        public CUP CUP { get; set; }
        public DNA DNA { get; set; }
        public JCB JCB { get; set; }
        public Interac Interac { get; set; }
    }

    /// <summary>
    /// Reaching an entry means walking from here to a processor, then a brand, then that brand's
    /// Data list, and any of those steps may be null.
    /// </summary>
    public class ClAIDProcessing
    {
        public FDMS FDMS { get; set; }
        public TSYS TSYS { get; set; }
        public CHASE CHASE { get; set; }
        public Elavon Elavon { get; set; }
        public Cardnet Cardnet { get; set; }
        public Moneris Moneris { get; set; }
    }
}
