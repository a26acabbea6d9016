/*
 * Groups card source and encryption mode codes with track and EMV detail strings.
 */
namespace Syrator.Hardware.PaymentDevice.BraraVo;

public class CardDataInfo
{
    public int CardDataSource { get; set; }
    public int EncryptionMode { get; set; }
    public string TrackData { get; set; }
    public string EMVDetailsData { get; set; }
}
