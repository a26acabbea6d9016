/*
 * Holds the reply to a card request as mutable properties over private fields with no logic,
 * together with nested types for loyalty and certificate details. A reply carries an optional
 * rewards block, which in turn points to a current-level record and a next-level record.
 * Certificate replies use a separate type that holds an array of per-certificate blocks. The
 * approved, balance and certificate amounts are floats while ADSRequest uses decimals, so values
 * crossing between them pass through single-precision rounding. Several reply strings default to
 * empty, while authCode, rewards and every field in the nested types have no initializer and start
 * null or 0.
 */
namespace SELVARA.Console
{
    using System;
    using System.Security.Cryptography.X509Certificates;
    using System.Xml.Schema;
    using System.Xml.XPath;
    using System.Xml.Serialization;
    public class ADSResponse
    {

        /// <summary>
        /// An empty-string default means an unset code reads as "" rather than null; authCode below
        /// has no initializer and so reads null until assigned.
        /// </summary>
        private string avsResponseField = "";

        /// <summary>
        /// accountNumber and accountId are separate long values; nothing here ties one to the
        /// other.
        /// </summary>
        private long accountNumberField;

        private long accountIdField;

        private string divisionNumberField = "";

        private string correlationDataField = "";

        /// <summary>
        /// A single-precision float with about seven significant digits, so an approved amount of
        /// 1234567.89 is held as 1234567.875; decimal request amounts converted into this field can
        /// therefore lose cents.
        /// </summary>
        private float approvedAmountField;

        private string authCodeField;

        /// <summary>
        /// Balance is a float defaulting to 0, so an unset balance and a zero balance read the
        /// same.
        /// </summary>
        private float balanceAmountField;

        /// <summary>
        /// A long, so a match number of 0 cannot be told apart from one that was never set.
        /// </summary>
        private long matchNumberField;

        /// <summary>
        /// Division numbers are strings defaulting to empty, so leading zeros survive, unlike the
        /// long store number.
        /// </summary>
        private string originalStoreDivisionNumberField = "";

        private string reasonCodeField = "";

        private string returnCodeField = "";

        /// <summary>
        /// stan and storeNumber are longs here while ADSRequest uses ints, so any request value
        /// fits; a reply value beyond int range would not fit back into the request's int fields
        /// without a cast.
        /// </summary>
        private long stanField;

        private long storeNumberField;

        /// <summary>
        /// A float like the amounts above, defaulting to 0 until assigned.
        /// </summary>
        private float otbField;

        /// <summary>
        /// Null until assigned; code reading rewards.currentLoyaltyRewards must check each step for
        /// null, because no part of the chain is created by default.
        /// </summary>
        private rewardsType rewardsField;

        public long accountNumber
        {
            get
            {
                return this.accountNumberField;
            }
            set
            {
                this.accountNumberField = value;
            }
        }

        public long accountId
        {
            get
            {
                return this.accountIdField;
            }
            set
            {
                this.accountIdField = value;
            }
        }

        public rewardsType rewards
        {
            get
            {
                return this.rewardsField;
            }
            set
            {
                this.rewardsField = value;
            }
        }

        public float approvedAmount
        {
            get
            {
                return this.approvedAmountField;
            }
            set
            {
                this.approvedAmountField = value;
            }
        }

        public string authCode
        {
            get
            {
                return this.authCodeField;
            }
            set
            {
                this.authCodeField = value;
            }
        }

        public string avsResponse
        {
            get
            {
                return this.avsResponseField;
            }
            set
            {
                this.avsResponseField = value;
            }
        }

        public float balanceAmount
        {
            get
            {
                return this.balanceAmountField;
            }
            set
            {
                this.balanceAmountField = value;
            }
        }

        public string divisionNumber
        {
            get
            {
                return this.divisionNumberField;
            }
            set
            {
                this.divisionNumberField = value;
            }
        }

        public string correlationData
        {
            get
            {
                return this.correlationDataField;
            }
            set
            {
                this.correlationDataField = value;
            }
        }

        public long matchNumber
        {
            get
            {
                return this.matchNumberField;
            }
            set
            {
                this.matchNumberField = value;
            }
        }

        public string originalStoreDivisionNumber
        {
            get
            {
                return this.originalStoreDivisionNumberField;
            }
            set
            {
                this.originalStoreDivisionNumberField = value;
            }
        }

        public string reasonCode
        {
            get
            {
                return this.reasonCodeField;
            }
            set
            {
                this.reasonCodeField = value;
            }
        }

        public string returnCode
        {
            get
            {
                return this.returnCodeField;
            }
            set
            {
                this.returnCodeField = value;
            }
        }

        public long stan
        {
            get
            {
                return this.stanField;
            }
            set
            {
                this.stanField = value;
            }
        }

        public long storeNumber
        {
            get
            {
                return this.storeNumberField;
            }
            set
            {
                this.storeNumberField = value;
            }
        }

        public float otb
        {
            get
            {
                return this.otbField;
            }
            set
            {
                this.otbField = value;
            }
        }

        /// <summary>
        /// Reward summary.
        /// </summary>
        public class rewardsType
        {

            private string certificateCountField;
            /// <summary>
            /// The count is kept as a string, so it is not parsed or checked as a number here.
            /// </summary>
            public string certificateCount
            {
                get { return certificateCountField; }
                set { certificateCountField = value; }
            }

            /// <summary>
            /// The next and current levels are separate types with overlapping fields (levelNumber,
            /// totalPointsAvailable, description); they are not interchangeable, and each starts
            /// null.
            /// </summary>
            private nextLoyaltyRewardsType nextLoyaltyRewardsField;

            public nextLoyaltyRewardsType nextLoyaltyRewards
            {
                get { return nextLoyaltyRewardsField; }
                set { nextLoyaltyRewardsField = value; }
            }

            private CurrentLoyaltyRewardsType currentLoyaltyRewardsField;

            public CurrentLoyaltyRewardsType currentLoyaltyRewards
            {
                get { return currentLoyaltyRewardsField; }
                set { currentLoyaltyRewardsField = value; }
            }
        }

        /// <summary>
        /// Loyalty level the account currently holds.
        /// </summary>
        public class CurrentLoyaltyRewardsType
        {

            /// <summary>
            /// Numeric fields default to 0 and description to null, so a freshly built level reads
            /// as level 0 with no points.
            /// </summary>
            private int levelNumberField;
            public int levelNumber
            {
                get { return levelNumberField; }
                set { levelNumberField = value; }
            }

            /// <summary>
            /// Points are longs, so fractional points cannot be held.
            /// </summary>
            private long totalPointsAvailableField;
            public long totalPointsAvailable
            {
                get { return totalPointsAvailableField; }
                set { totalPointsAvailableField = value; }
            }

            /// <summary>
            /// The post date is held as a long, not a DateTime, so no date conversion or validation
            /// happens on assignment.
            /// </summary>
            private long postDateField;
            public long postDate
            {
                get { return postDateField; }
                set { postDateField = value; }
            }

            private string descriptionField;
            public string description
            {
                get { return descriptionField; }
                set { descriptionField = value; }
            }

            /// <summary>
            /// A long, so any fractional part of a pending amount cannot be held.
            /// </summary>
            private long pendingRewardAmountField;
            public long pendingRewardAmount
            {
                get { return pendingRewardAmountField; }
                set { pendingRewardAmountField = value; }
            }
        }

        /// <summary>
        /// Next loyalty level with its thresholds.
        /// </summary>
        public class nextLoyaltyRewardsType
        {

            private int levelNumberField;
            public int levelNumber
            {
                get { return levelNumberField; }
                set { levelNumberField = value; }
            }

            private long totalPointsAvailableField;
            public long totalPointsAvailable
            {
                get { return totalPointsAvailableField; }
                set { totalPointsAvailableField = value; }
            }

            private string descriptionField;
            public string description
            {
                get { return descriptionField; }
                set { descriptionField = value; }
            }

            /// <summary>
            /// Both thresholds are longs defaulting to 0; a 0 read back cannot be told apart from a
            /// threshold that was never set.
            /// </summary>
            private long spendRequiredNextLevelField;
            public long spendRequiredNextLevel
            {
                get { return spendRequiredNextLevelField; }
                set { spendRequiredNextLevelField = value; }
            }

            /// <summary>
            /// pointsRequiredNextRewards and spendRequiredNextLevel are independent values; nothing
            /// here derives one from the other or from totalPointsAvailable.
            /// </summary>
            private long pointsRequiredNextRewardsField;
            public long pointsRequiredNextRewards
            {
                get { return pointsRequiredNextRewardsField; }
                set { pointsRequiredNextRewardsField = value; }
            }
        }

        /// <summary>
        /// Reply to a certificate request.
        /// </summary>
        public class ADSResponseCertificate
        {

            /// <summary>
            /// Unlike the outer reply, this type initializes nothing, so every string here reads
            /// null and certificateAmount reads 0 until set.
            /// </summary>
            private string reasonCodeField;

            private string responseCodeField;

            private string responseReasonField;

            /// <summary>
            /// A float, so 0.1 is held as the nearest binary fraction, 0.100000001490116..., rather
            /// than exactly.
            /// </summary>
            private float certificateAmountField;

            private string currentLevelNameField;

            /// <summary>
            /// currentLevelNumber and transactionCount are strings here, while the loyalty level
            /// types hold levelNumber as an int, so comparing them needs a parse.
            /// </summary>
            private string currentLevelNumberField;

            private string transactionCountField;

            /// <summary>
            /// Null until assigned, not an empty array, so iterating certificateBlock needs a null
            /// check; the getter returns the same array reference, so changes to its elements
            /// affect this object.
            /// </summary>
            private ADSResponseCertificateBlock[] certificateBlockField;

            public string reasonCode
            {
                get
                {
                    return this.reasonCodeField;
                }
                set
                {
                    this.reasonCodeField = value;
                }
            }

            public string responseCode
            {
                get
                {
                    return this.responseCodeField;
                }
                set
                {
                    this.responseCodeField = value;
                }
            }

            public string responseReason
            {
                get
                {
                    return this.responseReasonField;
                }
                set
                {
                    this.responseReasonField = value;
                }
            }

            public float certificateAmount
            {
                get
                {
                    return this.certificateAmountField;
                }
                set
                {
                    this.certificateAmountField = value;
                }
            }

            public string currentLevelName
            {
                get
                {
                    return this.currentLevelNameField;
                }
                set
                {
                    this.currentLevelNameField = value;
                }
            }

            public string currentLevelNumber
            {
                get
                {
                    return this.currentLevelNumberField;
                }
                set
                {
                    this.currentLevelNumberField = value;
                }
            }

            public string transactionCount
            {
                get
                {
                    return this.transactionCountField;
                }
                set
                {
                    this.transactionCountField = value;
                }
            }

            public ADSResponseCertificateBlock[] certificateBlock
            {
                get
                {
                    return this.certificateBlockField;
                }
                set
                {
                    this.certificateBlockField = value;
                }
            }
        }

        /// <summary>
        /// One reward certificate.
        /// </summary>
        public class ADSResponseCertificateBlock
        {

            /// <summary>
            /// All dates in a block are strings with no parsing here, so their format is whatever
            /// was assigned.
            /// </summary>
            private string certificateNumberField;

            private string expireDateField;

            private string fulfilDateField;

            /// <summary>
            /// A float, so a reward amount keeps about seven significant digits, as with the reply
            /// amounts.
            /// </summary>
            private float rewardAmountField;

            /// <summary>
            /// Indicators are free strings, not booleans, so any value can be stored and none is
            /// checked.
            /// </summary>
            private string redeemIndicatorField;

            private string redeemDateField;

            private string barcodeIndicatorField;

            private string pinCodeField;

            /// <summary>
            /// startDate and expireDate are both strings, so any ordering check between them must
            /// parse them first.
            /// </summary>
            private string startDateField;

            public string certificateNumber
            {
                get
                {
                    return this.certificateNumberField;
                }
                set
                {
                    this.certificateNumberField = value;
                }
            }

            public string expireDate
            {
                get
                {
                    return this.expireDateField;
                }
                set
                {
                    this.expireDateField = value;
                }
            }

            public string fulfilDate
            {
                get
                {
                    return this.fulfilDateField;
                }
                set
                {
                    this.fulfilDateField = value;
                }
            }

            public float rewardAmount
            {
                get
                {
                    return this.rewardAmountField;
                }
                set
                {
                    this.rewardAmountField = value;
                }
            }

            public string redeemIndicator
            {
                get
                {
                    return this.redeemIndicatorField;
                }
                set
                {
                    this.redeemIndicatorField = value;
                }
            }

            public string redeemDate
            {
                get
                {
                    return this.redeemDateField;
                }
                set
                {
                    this.redeemDateField = value;
                }
            }

            public string barcodeIndicator
            {
                get
                {
                    return this.barcodeIndicatorField;
                }
                set
                {
                    this.barcodeIndicatorField = value;
                }
            }

            public string pinCode
            {
                get
                {
                    return this.pinCodeField;
                }
                set
                {
                    this.pinCodeField = value;
                }
            }

            public string startDate
            {
                get
                {
                    return this.startDateField;
                }
                set
                {
                    this.startDateField = value;
                }
            }
        }
    }
}
