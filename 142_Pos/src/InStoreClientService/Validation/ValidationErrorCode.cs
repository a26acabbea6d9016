/*
 * Byte codes naming why a house account charge failed validation, covering both the account's
 * state and the charge's authorization.
 */
namespace Pos.InStoreClientService.Validation
{
    public enum ValidationErrorCode : byte
    {
        HouseAccountNotActive,
        HouseAccountNotFound,
        HouseAccountOverLimit,
        HouseAccountAutoCaptureException,
        HouseAccountChargeNotAuthorized
    }
}
