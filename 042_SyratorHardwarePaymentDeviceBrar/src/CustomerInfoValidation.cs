/*
 * Groups five optional strings for email, phone number and zip code validation plus two reserved
 * fields.
 */
namespace Syrator.Hardware.PaymentDevice.BraraVo;

public class CustomerInfoValidation
{
    public string? ValidateEmail { get; set; }
    public string? ValidatePhoneNum { get; set; }
    public string? ValidateZipCode { get; set; }
    public string? Reserved1 { get; set; }
    public string? Reserved2 { get; set; }
}
