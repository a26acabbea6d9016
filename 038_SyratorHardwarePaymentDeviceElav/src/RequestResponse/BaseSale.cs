/*
 * Base for sale-type requests: typed properties over the numbered fields of
 * BaseElavonRequestResponse, plus a constructor that fills a complete sale request. The
 * parameterless constructor runs first through ": this()". By then the base constructor has
 * assigned the reference number, so the date, time and customer code can be taken from it. The
 * full constructor then sets merchant, amount and tax fields and copies the restaurant fields.
 * Decimal and int properties always write a value, even zero, while string properties drop their
 * field when set to a blank value.
 */
using System;
using System.Globalization;

namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class BaseSale : BaseElavonRequestResponse
    {
        public decimal TransactionAmount
        {
            get => GetFieldDecimal(ElavonFields.TransactionAmount);
            set => SetField(ElavonFields.TransactionAmount, value);
        }

        public string UserData
        {
            get => GetField(ElavonFields.UserData);
            set => SetField(ElavonFields.UserData, value);
        }

        public string TransactionDate
        {
            get => GetField(ElavonFields.TransactionDate);
            protected set => SetField(ElavonFields.TransactionDate, value);
        }

        public string TransactionTime
        {
            get => GetField(ElavonFields.TransactionTime);
            protected set => SetField(ElavonFields.TransactionTime, value);
        }

        public int CustomerCode
        {
            get => GetFieldInt(ElavonFields.CustomerCode);
            protected set => SetField(ElavonFields.CustomerCode, value);
        }

        public int IsTaxIncluded
        {
            get => GetFieldInt(ElavonFields.IsTaxIncluded);
            protected set => SetField(ElavonFields.IsTaxIncluded, value);
        }

        public decimal TaxAmount
        {
            get => GetFieldDecimal(ElavonFields.TaxAmount);
            set => SetField(ElavonFields.TaxAmount, value);
        }

        public string TerminalId
        {
            get => GetField(ElavonFields.TerminalId);
            set => SetField(ElavonFields.TerminalId, value);
        }

        public string CashierId
        {
            get => GetField(ElavonFields.CashierId);
            set => SetField(ElavonFields.CashierId, value);
        }

        public string MaskedAccountNumber
        {
            get => GetField(ElavonFields.MaskedAccountNumber);
            set => SetField(ElavonFields.MaskedAccountNumber, value);
        }

        public string LocationName
        {
            get => GetField(ElavonFields.LocationName);
            set => SetField(ElavonFields.LocationName, value);
        }

        public string ChainCode
        {
            get => GetField(ElavonFields.ChainCode);
            set => SetField(ElavonFields.ChainCode, value);
        }

        /// <summary>
        /// Date and time are stored in two fields, as "MMddyy" and "HHmmss", and joined for
        /// parsing. For example, 14:07:09 is stored as "140709" in the time field. If either field
        /// is missing or malformed, the getter returns DateTime.MinValue instead of throwing.
        /// </summary>
        public DateTime TransactionDateTime
        {
            get
            {
                try
                {
                    return DateTime.ParseExact(TransactionDate + TransactionTime, "MMddyyHHmmss", CultureInfo.InvariantCulture);
                }
                catch
                {
                    return DateTime.MinValue;
                }
            }
            set
            {
                TransactionDate = value.ToString("MMddyy");
                TransactionTime = value.ToString("HHmmss");
            }
        }

        public string TransactionQualifier
        {
            get => GetField(ElavonFields.TransactionQualifier);
            set => SetField(ElavonFields.TransactionQualifier, value);
        }

        public decimal AuthorizedAmount
        {
            get => GetFieldDecimal(ElavonFields.AuthorizedAmount);
            set => SetField(ElavonFields.AuthorizedAmount, value);
        }

        public string GatewayResponseCode
        {
            get => GetField(ElavonFields.GatewayResponseCode);
            set => SetField(ElavonFields.GatewayResponseCode, value);
        }

        public string GatewayResponseMessage
        {
            get => GetField(ElavonFields.GatewayResponseMessage);
            set => SetField(ElavonFields.GatewayResponseMessage, value);
        }

        public int ChargeDescription
        {
            get => GetFieldInt(ElavonFields.ChargeDescription);
            set => SetField(ElavonFields.ChargeDescription, value);
        }

        public decimal Tip1Amount
        {
            get => GetFieldDecimal(ElavonFields.Tip1Amount);
            set => SetField(ElavonFields.Tip1Amount, value);
        }

        public decimal Tip2Amount
        {
            get => GetFieldDecimal(ElavonFields.Tip2Amount);
            set => SetField(ElavonFields.Tip2Amount, value);
        }

        public int EmployeeId
        {
            get => GetFieldInt(ElavonFields.EmployeeId);
            set => SetField(ElavonFields.EmployeeId, value);
        }

        public int TicketNumber
        {
            get => GetFieldInt(ElavonFields.TicketNumber);
            set => SetField(ElavonFields.TicketNumber, value);
        }

        public decimal FoodAmount
        {
            get => GetFieldDecimal(ElavonFields.FoodAmount);
            set => SetField(ElavonFields.FoodAmount, value);
        }

        public decimal BeverageAmount
        {
            get => GetFieldDecimal(ElavonFields.BeverageAmount);
            set => SetField(ElavonFields.BeverageAmount, value);
        }

        public int TableNumber
        {
            get => GetFieldInt(ElavonFields.TableNumber);
            set => SetField(ElavonFields.TableNumber, value);
        }

        public string Tip1Description
        {
            get => GetField(ElavonFields.Tip1Description);
            set => SetField(ElavonFields.Tip1Description, value);
        }

        public string Tip2Description
        {
            get => GetField(ElavonFields.Tip2Description);
            set => SetField(ElavonFields.Tip2Description, value);
        }

        public string FoodDescription
        {
            get => GetField(ElavonFields.FoodDescription);
            set => SetField(ElavonFields.FoodDescription, value);
        }

        public string BeverageDescription
        {
            get => GetField(ElavonFields.BeverageDescription);
            set => SetField(ElavonFields.BeverageDescription, value);
        }

        public int GuestCount
        {
            get => GetFieldInt(ElavonFields.GuestCount);
            set => SetField(ElavonFields.GuestCount, value);
        }

        /// <summary>
        /// Needs a non-null restaurantIndustryFields, because its members are read without a check.
        /// Each call consumes a new reference number through the base constructor.
        /// </summary>
        public BaseSale(string chainCode, string locationName, string terminalId, string customerTransactionReportingId, string cashierId, int uniqueDeviceId, decimal transactionAmount,
                        decimal taxAmount, RestaurantIndustryFields restaurantIndustryFields, string transactionQualifier)
            : this()
        {
            ChainCode = chainCode;
            LocationName = locationName;
            TerminalId = terminalId;
            CustomerTransactionReportingId = customerTransactionReportingId;
            TransactionAmount = transactionAmount;
            TaxAmount = taxAmount;
            //1 = included, 2 = not included
            IsTaxIncluded = taxAmount == 0 ? 2 : 1;
            UniqueDeviceId = uniqueDeviceId;

            // The masked account field starts with this fixed text in the request.
            MaskedAccountNumber = "ID:";

            UserData = "035";

            CashierId = cashierId;
            TransactionQualifier = transactionQualifier;

            // Tip1Amount is overwritten by CopyRestaurantIndustryFields below, which always writes
            // a value, even 0.00.
            Tip1Amount = 0.0M;

            CopyRestaurantIndustryFields(restaurantIndustryFields);
        }

        /// <summary>
        /// Copies every restaurant value, zeros included. The ticket number is the exception: it
        /// comes from this request's own reference number, not from restaurantIndustryFields.
        /// </summary>
        void CopyRestaurantIndustryFields(RestaurantIndustryFields restaurantIndustryFields)
        {
            ChargeDescription = restaurantIndustryFields.ChargeDescription;
            Tip1Amount = restaurantIndustryFields.Tip1Amount;
            Tip2Amount = restaurantIndustryFields.Tip2Amount;
            EmployeeId = restaurantIndustryFields.EmployeeId;
            TicketNumber = this.TransactionReferenceNumber;
            FoodAmount = restaurantIndustryFields.FoodAmount;
            BeverageAmount = restaurantIndustryFields.BeverageAmount;
            TableNumber = restaurantIndustryFields.TableNumber;
            Tip1Description = restaurantIndustryFields.Tip1Description;
            Tip2Description = restaurantIndustryFields.Tip2Description;
            FoodDescription = restaurantIndustryFields.FoodDescription;
            BeverageDescription = restaurantIndustryFields.BeverageDescription;
            GuestCount = restaurantIndustryFields.GuestCount;
        }

        public BaseSale()
        {
            // DateTime.Now fills the date and time fields. CustomerCode copies the reference
            // number the base constructor has just assigned.
            TransactionDateTime = DateTime.Now;
            CustomerCode = TransactionReferenceNumber;
        }
    }
}
