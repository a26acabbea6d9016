using System;
using System.Globalization;

namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class BaseSale : BaseElavonRequestResponse
    {
        public decimal TransactionAmount
        {
            get => GetFieldDecimal(2);
            set => SetField(2, value);
        }

        public string UserData
        {
            get => GetField(11);
            set => SetField(11, value);
        }

        public string TransactionDate
        {
            get => GetField(13);
            protected set => SetField(13, value);
        }

        public string TransactionTime
        {
            get => GetField(14);
            protected set => SetField(14, value);
        }

        public int CustomerCode
        {
            get => GetFieldInt(70);
            protected set => SetField(70, value);
        }

        public int IsTaxIncluded
        {
            get => GetFieldInt(71);
            protected set => SetField(71, value);
        }

        public decimal TaxAmount
        {
            get => GetFieldDecimal(72);
            set => SetField(72, value);
        }

        public string TerminalId
        {
            get => GetField(109);
            set => SetField(109, value);
        }

        public string CashierId
        {
            get => GetField(110);
            set => SetField(110, value);
        }

        public string MaskedAccountNumber
        {
            get => GetField(1008);
            set => SetField(1008, value);
        }

        public string LocationName
        {
            get => GetField(8002);
            set => SetField(8002, value);
        }

        public string ChainCode
        {
            get => GetField(8006);
            set => SetField(8006, value);
        }

        public DateTime TransactionDateTime
        {
            get
            {
                try
                {
                    // Date and time are joined and parsed as MMddyyHHmmss. A missing or bad field
                    // gives DateTime.MinValue rather than an exception.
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
            get => GetField(115);
            set => SetField(115, value);
        }

        public decimal AuthorizedAmount
        {
            get => GetFieldDecimal(130);
            set => SetField(130, value);
        }

        public string GatewayResponseCode
        {
            get => GetField(1003);
            set => SetField(1003, value);
        }

        public string GatewayResponseMessage
        {
            get => GetField(1010);
            set => SetField(1010, value);
        }

        public int ChargeDescription
        {
            get => GetFieldInt(200);
            set => SetField(200, value);
        }

        public decimal Tip1Amount
        {
            get => GetFieldDecimal(201);
            set => SetField(201, value);
        }

        public decimal Tip2Amount
        {
            get => GetFieldDecimal(202);
            set => SetField(202, value);
        }

        public int EmployeeId
        {
            get => GetFieldInt(203);
            set => SetField(203, value);
        }

        public int TicketNumber
        {
            get => GetFieldInt(205);
            set => SetField(205, value);
        }

        public decimal FoodAmount
        {
            get => GetFieldDecimal(207);
            set => SetField(207, value);
        }

        public decimal BeverageAmount
        {
            get => GetFieldDecimal(208);
            set => SetField(208, value);
        }

        public int TableNumber
        {
            get => GetFieldInt(209);
            set => SetField(209, value);
        }

        public string Tip1Description
        {
            get => GetField(210);
            set => SetField(210, value);
        }

        public string Tip2Description
        {
            get => GetField(215);
            set => SetField(215, value);
        }

        public string FoodDescription
        {
            get => GetField(213);
            set => SetField(213, value);
        }

        public string BeverageDescription
        {
            get => GetField(214);
            set => SetField(214, value);
        }

        public int GuestCount
        {
            get => GetFieldInt(216);
            set => SetField(216, value);
        }

        /// <summary>
        /// Calls the parameterless constructor first, so the date, time and customer code are
        /// already set from the reference number.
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

            MaskedAccountNumber = "ID:";

            UserData = "035";

            CashierId = cashierId;
            TransactionQualifier = transactionQualifier;

            // Overwritten straight away by the restaurant fields copied below.
            Tip1Amount = 0.0M;

            CopyRestaurantIndustryFields(restaurantIndustryFields);
        }

        /// <summary>
        /// restaurantIndustryFields must not be null. The ticket number is the transaction
        /// reference number, not a value from these fields.
        /// </summary>
        void CopyRestaurantIndustryFields(RestaurantIndustryFields restaurantIndustryFields)
        {
            ChargeDescription = restaurantIndustryFields.ChargeDescription;
            Tip1Amount = restaurantIndustryFields.Tip1Amount;
            Tip2Amount = restaurantIndustryFields.Tip2Amount;
            EmployeeId = restaurantIndustryFields.EmployeeId;
            // Ticket number always equals the transaction reference number.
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

        /// <summary>
        /// The customer code is the same number as the transaction reference number given by the
        /// base constructor.
        /// </summary>
        public BaseSale()
        {
            TransactionDateTime = DateTime.Now;
            CustomerCode = TransactionReferenceNumber;
        }
    }
}
