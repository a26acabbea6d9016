/*
 * Maps a validation error code to its user-facing text from the ValidationMessages resources. Only
 * the three house-account codes are handled; any other code throws NotSupportedException, so each
 * new code needs its own case here.
 */
namespace Pos.InStoreClientService.Validation
{
    public static class ValidationUserMessage
    {
        public static string Get(ValidationErrorCode code)
        {
            switch (code)
            {
                case ValidationErrorCode.HouseAccountNotActive:
                    return ValidationMessages.HouseAccountNotActive;

                case ValidationErrorCode.HouseAccountNotFound:
                    return ValidationMessages.HouseAccountNotFound;

                case ValidationErrorCode.HouseAccountOverLimit:
                    return ValidationMessages.HouseAccountOverLimit;

                default:
                    throw new System.NotSupportedException();
            }
        }
    }
}
