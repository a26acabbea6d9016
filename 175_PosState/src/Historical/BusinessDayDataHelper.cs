/*
 * Converts live point-of-sale state objects for a business day (breaks, paid-ins and paid-outs,
 * payments with their details, shifts and tills) into the historical record types, mostly as
 * extension methods. Payments go through a public entry point that switches on the payment's Type,
 * casts to the concrete class and calls a private overload. Each overload starts from a shared
 * builder that copies the fields all payments have, then adds its own. Payment details follow the
 * same shape, using type tests instead of a switch. Shifts and tills take the location id, and for
 * tills the business date, from the caller, and nest their breaks and paid-ins and paid-outs
 * through the smaller converters here.
 */
using System;
using System.Linq;
using Pos.Historical.Labor;
using Pos.State.Labor;
using Pos.State.Ordering;
using HistoricalPaidInOut = Pos.Historical.HistoricalPaidInOut;

namespace Pos.State.Historical
{
    public static class BusinessDayDataHelper
    {
        /// <summary>
        /// A public till's record carries this fixed value as its EmployeeId instead of whatever
        /// OwnerEmployeeId holds.
        /// </summary>
        private const int PublicEmployeeId = int.MaxValue;

        /// <summary>
        /// Copies each break field one to one, with Paid becoming IsPaid; ToHistoricalShift uses it
        /// as a method group to convert a shift's breaks.
        /// </summary>
        public static HistoricalBreak ToHistoricalBreak(this Break @break)
        {
            return new HistoricalBreak {
                EndTime = @break.EndTime,
                IsPaid = @break.Paid,
                Number = @break.Number,
                ShiftId = @break.ShiftId,
                StartTime = @break.StartTime,
                TypeId = @break.TypeId
            };
        }

        /// <summary>
        /// The transaction type is cast to PettyAccountType by its numeric value, and an enum cast
        /// does no range check, so a value with no matching PettyAccountType member passes through
        /// unchanged rather than failing here.
        /// </summary>
        public static HistoricalPaidInOut ToHistoricalPaidInOut(this State.TillManagement.PaidInOut paidInOut)
        {
            return new HistoricalPaidInOut
            {
                AccountType = (PettyAccountType)paidInOut.TransactionType,
                Amount = paidInOut.Amount,
                Description = paidInOut.Description,
                EmployeeId = paidInOut.EmployeeId,
                Number = paidInOut.Number,
                PettyAccountId = paidInOut.PettyAccountId,
                TillNumber = paidInOut.TillNumber,
                TransactionTime = paidInOut.TransactionTime
            };
        }

        /// <summary>
        /// Check payments add only the check number to the common fields.
        /// </summary>
        private static global::Pos.Historical.HistoricalPayment ToHistoricalPayment(this CheckPayment payment)
        {
            var historicalPayment = ToHistoricalPaymentCommon(payment);

            historicalPayment.CheckNumber = payment.CheckNumber;

            return historicalPayment;
        }

        /// <summary>
        /// Credit card payments take MaskedCardNumber as CardNumber, along with account type, card
        /// type, holder name, card presence and expiry.
        /// </summary>
        private static global::Pos.Historical.HistoricalPayment ToHistoricalPayment(this CreditCardPayment payment)
        {
            var historicalPayment = ToHistoricalPaymentCommon(payment);

            historicalPayment.AccountType = payment.AccountType;
            historicalPayment.CardHolderName = payment.CardHolderName;
            historicalPayment.CardNumber = payment.MaskedCardNumber;
            historicalPayment.CardPresent = payment.CardPresent;
            historicalPayment.CardType = payment.CardType;
            historicalPayment.ExpirationDate = payment.ExpirationDate;

            return historicalPayment;
        }

        /// <summary>
        /// Debit differs from credit only in leaving AccountType and CardType as the common builder
        /// left them.
        /// </summary>
        private static global::Pos.Historical.HistoricalPayment ToHistoricalPayment(this DebitPayment payment)
        {
            var historicalPayment = ToHistoricalPaymentCommon(payment);

            historicalPayment.CardHolderName = payment.CardHolderName;
            historicalPayment.CardNumber = payment.MaskedCardNumber;
            historicalPayment.CardPresent = payment.CardPresent;
            historicalPayment.ExpirationDate = payment.ExpirationDate;

            return historicalPayment;
        }

        /// <summary>
        /// EBT copies the same card fields as credit.
        /// </summary>
        private static global::Pos.Historical.HistoricalPayment ToHistoricalPayment(this EbtCardPayment payment)
        {
            var historicalPayment = ToHistoricalPaymentCommon(payment);

            historicalPayment.AccountType = payment.AccountType;
            historicalPayment.CardHolderName = payment.CardHolderName;
            historicalPayment.CardNumber = payment.MaskedCardNumber;
            historicalPayment.CardPresent = payment.CardPresent;
            historicalPayment.CardType = payment.CardType;
            historicalPayment.ExpirationDate = payment.ExpirationDate;

            return historicalPayment;
        }

        /// <summary>
        /// Gift cards copy CardNumber as it stands rather than a masked number, and set no card
        /// holder name.
        /// </summary>
        private static global::Pos.Historical.HistoricalPayment ToHistoricalPayment(this GiftCardPayment payment)
        {
            var historicalPayment = ToHistoricalPaymentCommon(payment);

            historicalPayment.AccountType = payment.AccountType;
            historicalPayment.CardNumber = payment.CardNumber;
            historicalPayment.CardPresent = payment.CardPresent;
            historicalPayment.ExpirationDate = payment.ExpirationDate;

            return historicalPayment;
        }

        /// <summary>
        /// House accounts put the account number into CardNumber and keep the account id in
        /// HouseAccountId.
        /// </summary>
        private static global::Pos.Historical.HistoricalPayment ToHistoricalPayment(this HouseAccountPayment payment)
        {
            var historicalPayment = ToHistoricalPaymentCommon(payment);

            historicalPayment.CardNumber = payment.AccountNumber;
            historicalPayment.HouseAccountId = payment.AccountId;

            return historicalPayment;
        }

        /// <summary>
        /// Dispatch is on payment.Type, not on the runtime class, so Type must match the concrete
        /// class: a CreditCard type on an object that is not a CreditCardPayment makes the cast
        /// throw InvalidCastException. The casts also make each call bind at compile time to the
        /// specific private overload rather than back to this one.
        /// </summary>
        public static global::Pos.Historical.HistoricalPayment ToHistoricalPayment(this IPayment payment)
        {
            global::Pos.Historical.HistoricalPayment historicalPayment = null;

            switch (payment.Type)
            {
                case PaymentType.Check:
                    historicalPayment = ToHistoricalPayment(((CheckPayment)payment));
                    break;
                case PaymentType.CreditCard:
                    historicalPayment = ToHistoricalPayment(((CreditCardPayment)payment));
                    break;
                case PaymentType.Debit:
                    historicalPayment = ToHistoricalPayment(((DebitPayment)payment));
                    break;
                case PaymentType.Ebt:
                    historicalPayment = ToHistoricalPayment(((EbtCardPayment)payment));
                    break;
                case PaymentType.GiftCard:
                    historicalPayment = ToHistoricalPayment(((GiftCardPayment)payment));
                    break;
                case PaymentType.HouseAccount:
                    historicalPayment = ToHistoricalPayment(((HouseAccountPayment)payment));
                    break;
                // Cash, external and gift certificate payments have no extra fields to carry, so
                // they get only the common ones.
                case PaymentType.Cash:
                case PaymentType.External:
                case PaymentType.GiftCertificate:
                    historicalPayment = payment.ToHistoricalPaymentCommon();
                    break;
                // Any PaymentType not listed above throws NotSupportedException instead of
                // producing a partial record.
                default:
                    throw new NotSupportedException();
            }

            // Details are converted after the type-specific fields, so every payment kind, the
            // common-only ones included, gets its details; each detail goes through the public
            // ToHistoricalPaymentDetail dispatcher.
            foreach (var paymentDetail in payment.Details)
            {
                historicalPayment.Details.Add(paymentDetail.ToHistoricalPaymentDetail());
            }

            return historicalPayment;

        }

        /// <summary>
        /// Copies the fields every payment shares, with Id becoming PaymentId. The source is mapped
        /// through StateToHistoricalConverter.GetPaymentSource, which throws NotSupportedException
        /// for an unlisted source, so a bad source fails the whole payment conversion.
        /// </summary>
        private static global::Pos.Historical.HistoricalPayment ToHistoricalPaymentCommon(this IPayment payment)
        {
            return new global::Pos.Historical.HistoricalPayment {
                AdditionalData = payment.AdditionalData,
                BusinessDate = payment.BusinessDate,
                Deleted = payment.Deleted,
                PaymentId = payment.Id,
                Source = StateToHistoricalConverter.GetPaymentSource(payment.Source),
                TenderId = payment.TenderId
            };
        }

        /// <summary>
        /// Credit details carry acquirer reference, authorization code, token, process data and
        /// time, and record and reference numbers on top of the common fields.
        /// </summary>
        private static global::Pos.Historical.HistoricalPaymentDetail ToHistoricalPaymentDetail(this CreditCardPaymentDetail paymentDetail)
        {
            var historicalPaymentDetail = ToHistoricalPaymentDetailCommon(paymentDetail);

            historicalPaymentDetail.AcquirerReferenceData = paymentDetail.AcquirerReferenceData;
            historicalPaymentDetail.AuthorizationCode = paymentDetail.AuthorizationCode;
            historicalPaymentDetail.CardToken = paymentDetail.CardToken;
            historicalPaymentDetail.ProcessData = paymentDetail.ProcessData;
            historicalPaymentDetail.ProcessTime = paymentDetail.ProcessTime;
            historicalPaymentDetail.RecordNumber = paymentDetail.RecordNumber;
            historicalPaymentDetail.ReferenceNumber = paymentDetail.ReferenceNumber;

            return historicalPaymentDetail;
        }

        /// <summary>
        /// Debit details keep only the authorization code and card token beyond the common fields.
        /// </summary>
        private static global::Pos.Historical.HistoricalPaymentDetail ToHistoricalPaymentDetail(this DebitPaymentDetail paymentDetail)
        {
            var historicalPaymentDetail = ToHistoricalPaymentDetailCommon(paymentDetail);

            historicalPaymentDetail.AuthorizationCode = paymentDetail.AuthorizationCode;
            historicalPaymentDetail.CardToken = paymentDetail.CardToken;            

            return historicalPaymentDetail;
        }

        /// <summary>
        /// Gift card details add authorization code, token, process time and reference number, but
        /// no acquirer data, process data or record number.
        /// </summary>
        private static global::Pos.Historical.HistoricalPaymentDetail ToHistoricalPaymentDetail(this GiftCardPaymentDetail paymentDetail)
        {
            var historicalPaymentDetail = ToHistoricalPaymentDetailCommon(paymentDetail);

            historicalPaymentDetail.AuthorizationCode = paymentDetail.AuthorizationCode;
            historicalPaymentDetail.CardToken = paymentDetail.CardToken;
            historicalPaymentDetail.ProcessTime = paymentDetail.ProcessTime;
            historicalPaymentDetail.ReferenceNumber = paymentDetail.ReferenceNumber;

            return historicalPaymentDetail;
        }

        /// <summary>
        /// Picks the converter by runtime type using is tests in order, and the first match wins. A
        /// detail of any other class falls back to the common fields only, so unlike the payment
        /// switch this does not reject an unknown kind.
        /// </summary>
        public static global::Pos.Historical.HistoricalPaymentDetail ToHistoricalPaymentDetail(this PaymentDetail paymentDetail)
        {
            global::Pos.Historical.HistoricalPaymentDetail historicalPaymentDetail = null;

            if (paymentDetail is CreditCardPaymentDetail)
            {
                historicalPaymentDetail = ToHistoricalPaymentDetail((CreditCardPaymentDetail)paymentDetail);
            }
            else if (paymentDetail is DebitPaymentDetail)
            {
                historicalPaymentDetail = ToHistoricalPaymentDetail((DebitPaymentDetail)paymentDetail);
            }
            else if (paymentDetail is GiftCardPaymentDetail)
            {
                historicalPaymentDetail = ToHistoricalPaymentDetail((GiftCardPaymentDetail)paymentDetail);
            }
            else {
                historicalPaymentDetail = ToHistoricalPaymentDetailCommon(paymentDetail);
            }

            return historicalPaymentDetail;
        }

        /// <summary>
        /// Holds the fields shared by all details, with Id becoming DetailId. The adjustment type
        /// goes through StateToHistoricalConverter.GetPaymentDetailAdjustmentType, which throws
        /// NotSupportedException on an unlisted value.
        /// </summary>
        private static global::Pos.Historical.HistoricalPaymentDetail ToHistoricalPaymentDetailCommon(this PaymentDetail paymentDetail)
        {
            return new global::Pos.Historical.HistoricalPaymentDetail {
                AdjustmentType = StateToHistoricalConverter.GetPaymentDetailAdjustmentType(paymentDetail.AdjustmentType),
                Amount = paymentDetail.Amount,
                DetailId = paymentDetail.Id,
                EmployeeId = paymentDetail.EmployeeId,
                PaymentTime = paymentDetail.PaymentTime,
                TillNumber = paymentDetail.TillNumber,
                TipAmount = paymentDetail.TipAmount
            };
        }

        /// <summary>
        /// Copies the shift's fields, with Deleted becoming IsDeleted and the location id supplied
        /// by the caller, then appends each break converted by ToHistoricalBreak in the shift's own
        /// order.
        /// </summary>
        public static HistoricalShift ToHistoricalShift(this Shift shift, Guid locationId)
        {
            var result = new HistoricalShift
            {
                BusinessDate = shift.BusinessDate,
                ClockOutBusinessDate = shift.ClockOutBusinessDate,
                DeclaredTips = shift.DeclaredTips,
                EmployeeId = shift.EmployeeId,
                EndTime = shift.EndTime,
                Id = shift.Id,
                IsDeleted = shift.Deleted,
                JobId = shift.JobId,
                LocationId = locationId,
                ModifiedTime = shift.ModifiedTime,
                Number = shift.Number,
                PayPeriodId = shift.PayPeriodId,
                PayRate = shift.PayRate,
                StartTime = shift.StartTime
            };

            result.Breaks.AddRange(shift.Breaks.Select(ToHistoricalBreak));
            
            return result;
        }

        /// <summary>
        /// BusinessDate comes from the parameter, not from the till. The record is marked virtual
        /// when the till is not assigned to a cash drawer. Its EmployeeId is PublicEmployeeId for a
        /// public till, otherwise the owner's id.
        /// </summary>
        public static global::Pos.Historical.HistoricalTill ToHistoricalTill(this Till till, Guid locationId, DateTime businessDate, bool includePaidInOuts = true)
        {
            var result = new global::Pos.Historical.HistoricalTill {
                AssignedTime = till.AssignedTime,
                BusinessDate = businessDate,
                CashDrawerId = till.CashDrawerId,
                MostRecentCashDrawerId = till.MostRecentCashDrawerId,
                CheckoutByEmployeeId = till.CheckoutRequestedByEmployeeId,
                CheckoutTime = till.CheckoutTime,
                DeclaredCash = till.DeclaredCash,
                EmployeeId = till.IsPublic ? PublicEmployeeId : till.OwnerEmployeeId,
                PaidInOuts = new global::Pos.Historical.HistoricalPaidInOuts(),
                IsPublic = till.IsPublic,
                IsVirtual = !till.IsAssignedToCashDrawer,
                LocationId = locationId,
                NoSaleCount = till.NoSaleCount,
                OverShort = till.OverShort,
                StartingBank = till.StartingBank,
                TillNumber = till.Number
            };

            // PaidInOuts is always set to a new empty collection above, so passing
            // includePaidInOuts as false yields an empty collection, not null. With the default of
            // true, each paid-in or paid-out is converted in the till's order.
            if (includePaidInOuts)
            {
                foreach (var paidInOut in till.PaidInOuts)
                {
                    var historicalPaidInOut = paidInOut.ToHistoricalPaidInOut();
                    result.PaidInOuts.Add(historicalPaidInOut);
                }
            }

            return result;
        }

    }
}
