/*
 * Writes employee credentials. Card and PIN updates return a WriteEmployeeCredentialResult, while
 * the consent date update returns nothing.
 */
using System;

namespace Pos.Register.Service
{
    public interface IWriteEmployeeCredentialService
    {
        WriteEmployeeCredentialResult UpdateCard(int employeeId, string cardNumber);
        void UpdateFingerprintConsentDate(int employeeId, DateTime consentDate);
        WriteEmployeeCredentialResult UpdatePin(int employeeId, string pin);
    }
}
