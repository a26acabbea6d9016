/*
 * Lowercase member names, so ToString yields lowercase text; none is zero, the default.
 */
namespace Fenletec.PosLib.Common.Enums
{
    public enum LookupField
    {
        none,
        phone,
        email,
        otp,
        reward_id,
        redemption_code,
        user_as_qrcode,
        user_token,
        card_number
    }
}
