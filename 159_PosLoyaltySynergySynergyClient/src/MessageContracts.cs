namespace Pos.Loyalty.Synergy.SynergyClient
{
    #pragma warning disable 1591

    #region AccountType
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    public enum AccountType
    {
        CardNumber,
        PhoneNumber,
        ReferralNumber,
        Email,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    public enum SearchType
    {
        CardNumber,
        CellPhone,
        Email,
        ClientSurrogate,
        HomePhone,
        Phone,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    public enum FrequencyType
    {
        Day,
        Week,
        Month,
        Quarter,
        Year,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    public enum DayOfWeek
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    public enum LogoSize
    {
        Small,
        OriginalSize,
    }
    #endregion

    #region AddPointsBatch
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class AddPointsBatchResult
    {

        private int batchRequestTypeField;

        private string mRCCIDField;

        private string xmlInputField;

        public int BatchRequestType
        {
            get
            {
                return this.batchRequestTypeField;
            }
            set
            {
                this.batchRequestTypeField = value;
            }
        }

        public string MRCCID
        {
            get
            {
                return this.mRCCIDField;
            }
            set
            {
                this.mRCCIDField = value;
            }
        }

        public string XMLInput
        {
            get
            {
                return this.xmlInputField;
            }
            set
            {
                this.xmlInputField = value;
            }
        }
    }
    #endregion

    #region AddPoints
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class AddPointsResult
    {
        private string cardTypeField;

        private string customerIDField;

        private string customerField;

        private string mRCCIDField;

        private string veroTransactionNumberField;

        private string responseTransactionTypeField;

        private decimal remainingPointsField;

        private string memberStatusField;

        public string CardType
        {
            get
            {
                return this.cardTypeField;
            }
            set
            {
                this.cardTypeField = value;
            }
        }

        public string CustomerID
        {
            get
            {
                return this.customerIDField;
            }
            set
            {
                this.customerIDField = value;
            }
        }

        public string Customer
        {
            get
            {
                return this.customerField;
            }
            set
            {
                this.customerField = value;
            }
        }

        public string MRCCID
        {
            get
            {
                return this.mRCCIDField;
            }
            set
            {
                this.mRCCIDField = value;
            }
        }

        public string VeroTransactionNumber
        {
            get
            {
                return this.veroTransactionNumberField;
            }
            set
            {
                this.veroTransactionNumberField = value;
            }
        }

        public decimal RemainingPoints
        {
            get
            {
                return this.remainingPointsField;
            }
            set
            {
                this.remainingPointsField = value;
            }
        }

        public string ResponseTransactionType
        {
            get
            {
                return this.responseTransactionTypeField;
            }
            set
            {
                this.responseTransactionTypeField = value;
            }
        }

        public string MemberStatus
        {
            get
            {
                return this.memberStatusField;
            }
            set
            {
                this.memberStatusField = value;
            }
        }
    }
    #endregion

    #region AddPointsWithReferral
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class AddPointsWithReferralResult
    {

        private string customerIDField;

        private string customerField;

        private string mRCCIDField;

        private string veroTransactionNumberField;

        private string responseTransactionTypeField;

        private decimal remainingPointsField;

        private string memberStatusField;

        public string CustomerID
        {
            get
            {
                return this.customerIDField;
            }
            set
            {
                this.customerIDField = value;
            }
        }

        public string Customer
        {
            get
            {
                return this.customerField;
            }
            set
            {
                this.customerField = value;
            }
        }

        public string MRCCID
        {
            get
            {
                return this.mRCCIDField;
            }
            set
            {
                this.mRCCIDField = value;
            }
        }

        public string VeroTransactionNumber
        {
            get
            {
                return this.veroTransactionNumberField;
            }
            set
            {
                this.veroTransactionNumberField = value;
            }
        }


        public decimal RemainingPoints
        {
            get
            {
                return this.remainingPointsField;
            }
            set
            {
                this.remainingPointsField = value;
            }
        }

        public string ResponseTransactionType
        {
            get
            {
                return this.responseTransactionTypeField;
            }
            set
            {
                this.responseTransactionTypeField = value;
            }
        }

        public string MemberStatus
        {
            get
            {
                return this.memberStatusField;
            }
            set
            {
                this.memberStatusField = value;
            }
        }
    }
    #endregion

    #region DeductPointsBatch
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class DeductPointsBatchResult
    {

        private int batchRequestTypeField;

        private string mRCCIDField;

        private string xmlInputField;

        public int BatchRequestType
        {
            get
            {
                return this.batchRequestTypeField;
            }
            set
            {
                this.batchRequestTypeField = value;
            }
        }

        public string MRCCID
        {
            get
            {
                return this.mRCCIDField;
            }
            set
            {
                this.mRCCIDField = value;
            }
        }

        public string XMLInput
        {
            get
            {
                return this.xmlInputField;
            }
            set
            {
                this.xmlInputField = value;
            }
        }
    }
    #endregion

    #region WOMLinkCards
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class WOMLinkCardsResult
    {

        private string cardTypeField;

        private string customerIDField;

        private string customerField;

        private string mRCCIDField;

        private string veroTransactionNumberField;

        private string responseTransactionTypeField;

        private string memberStatusField;

        public string CardType
        {
            get
            {
                return this.cardTypeField;
            }
            set
            {
                this.cardTypeField = value;
            }
        }

        public string CustomerID
        {
            get
            {
                return this.customerIDField;
            }
            set
            {
                this.customerIDField = value;
            }
        }

        public string Customer
        {
            get
            {
                return this.customerField;
            }
            set
            {
                this.customerField = value;
            }
        }

        public string MRCCID
        {
            get
            {
                return this.mRCCIDField;
            }
            set
            {
                this.mRCCIDField = value;
            }
        }

        public string VeroTransactionNumber
        {
            get
            {
                return this.veroTransactionNumberField;
            }
            set
            {
                this.veroTransactionNumberField = value;
            }
        }

        public string ResponseTransactionType
        {
            get
            {
                return this.responseTransactionTypeField;
            }
            set
            {
                this.responseTransactionTypeField = value;
            }
        }

        public string MemberStatus
        {
            get
            {
                return this.memberStatusField;
            }
            set
            {
                this.memberStatusField = value;
            }
        }
    }
    #endregion

    #region WOMLinkCardsAllTypes
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class WOMLinkCardsAllTypesResult
    {

        private string cardTypeField;

        private string customerIDField;

        private string customerField;

        private string mRCCIDField;

        private string veroTransactionNumberField;

        private string responseTransactionTypeField;

        private string memberStatusField;

        public string CardType
        {
            get
            {
                return this.cardTypeField;
            }
            set
            {
                this.cardTypeField = value;
            }
        }

        public string CustomerID
        {
            get
            {
                return this.customerIDField;
            }
            set
            {
                this.customerIDField = value;
            }
        }

        public string Customer
        {
            get
            {
                return this.customerField;
            }
            set
            {
                this.customerField = value;
            }
        }

        public string MRCCID
        {
            get
            {
                return this.mRCCIDField;
            }
            set
            {
                this.mRCCIDField = value;
            }
        }

        public string VeroTransactionNumber
        {
            get
            {
                return this.veroTransactionNumberField;
            }
            set
            {
                this.veroTransactionNumberField = value;
            }
        }

        public string ResponseTransactionType
        {
            get
            {
                return this.responseTransactionTypeField;
            }
            set
            {
                this.responseTransactionTypeField = value;
            }
        }

        public string MemberStatus
        {
            get
            {
                return this.memberStatusField;
            }
            set
            {
                this.memberStatusField = value;
            }
        }
    }
    #endregion

    #region WOMLinkCardsVT
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class WOMLinkCardsVTResult
    {

        private string cardTypeField;

        private string customerIDField;

        private string customerField;

        private string mRCCIDField;

        private string veroTransactionNumberField;

        private string responseTransactionTypeField;

        private string memberStatusField;

        public string CardType
        {
            get
            {
                return this.cardTypeField;
            }
            set
            {
                this.cardTypeField = value;
            }
        }

        public string CustomerID
        {
            get
            {
                return this.customerIDField;
            }
            set
            {
                this.customerIDField = value;
            }
        }

        public string Customer
        {
            get
            {
                return this.customerField;
            }
            set
            {
                this.customerField = value;
            }
        }

        public string MRCCID
        {
            get
            {
                return this.mRCCIDField;
            }
            set
            {
                this.mRCCIDField = value;
            }
        }

        public string VeroTransactionNumber
        {
            get
            {
                return this.veroTransactionNumberField;
            }
            set
            {
                this.veroTransactionNumberField = value;
            }
        }

        public string ResponseTransactionType
        {
            get
            {
                return this.responseTransactionTypeField;
            }
            set
            {
                this.responseTransactionTypeField = value;
            }
        }

        public string MemberStatus
        {
            get
            {
                return this.memberStatusField;
            }
            set
            {
                this.memberStatusField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    public enum LinkedCardType
    {
        PhoneNumber,

        CardNumber,
    }
    #endregion

    #region CardAction
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    public enum CardAction
    {
        CardSwiped,
        CardKeyed,
    }
    #endregion

    #region ResponseFormat
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    public enum ResponseFormat
    {
        Xml,
        Json
    }
    #endregion

    #region GiftLoadType
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    public enum GiftLoadType
    {
        LoadRedeemFirst,
        LoadToAmount,
        JustLoad
    }
    #endregion
}
#pragma warning restore 1591
