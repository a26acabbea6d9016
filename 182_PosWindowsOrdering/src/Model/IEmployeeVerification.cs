/*
 * Checks an employee by PIN, fingerprint bytes or mag stripe card data, and can check an employee
 * again against an existing result, with each check returning an EmployeeVerificationResult.
 */
using Pos.Utilities;
using System;

namespace Pos.Windows.Ordering.Model
{
    public interface IEmployeeVerification
    {
        EmployeeVerificationResult ReverifyEmployee(EmployeeVerificationResult currentUserResult,
                                                    int reverificationEmployeeId);

        EmployeeVerificationResult ValidateEmployeeByPin(string pin);

        EmployeeVerificationResult ValidateEmployeeByFingerprint(byte[] fingerprint);

        EmployeeVerificationResult ValidateEmployeeByCard(IMagStripeData magStripeData);

        /// <summary>
        /// Records the consent date along with the employee id and that employee's fingerprint
        /// bytes.
        /// </summary>
        void UpdateFingerPrintConsentDate(int employeeId, byte[] fingerprintData, DateTime consentDate);
    }
}
