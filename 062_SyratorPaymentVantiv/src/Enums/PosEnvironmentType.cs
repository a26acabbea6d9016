namespace Syrator.Payment.Vantiv.Enums
{
    /// <summary>
    /// Represents the POS environment type.
    /// </summary>
    public enum PosEnvironmentType
    {
        /// <summary>
        /// Unkown.
        /// </summary>
        Unknown,

        /// <summary>
        /// Credential on File for Visa
        /// </summary>
        CredentialOnFileForVisa,

        /// <summary>
        /// Final Authorization for MasterCard
        /// </summary>
        FinalAuthorizationForMasterCard,

        /// <summary>
        /// Partial Shipment of Multi-Shipment Transaction
        /// </summary>
        PartialShipmentOfMultiShipment,

        /// <summary>
        /// Re-authorization of Multi-Shipment Transaction
        /// </summary>
        ReauthorizationOfMultiShipment,

        /// <summary>
        /// Not a Final Authorization for Master Card
        /// </summary>
        NotFinalAuthorizationForMasterCard,

        /// <summary>
        /// Recurring Transaction for Visa
        /// </summary>
        RecurringTransactionForVisa,

        /// <summary>
        /// Installment Transaction for Visa
        /// </summary>
        InstallmentTransactionForVisa,
    }
}
