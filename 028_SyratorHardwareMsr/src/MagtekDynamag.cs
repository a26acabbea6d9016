/*
 * The MagTekHID driver for devices that report product ID 17 instead of 2.
 */
namespace Syrator.Hardware.Msr
{
    class MagtekDynamag : MagTekHID
    {
        protected override int GetProductId()
        {
            return 17;
        }
    }
}
