namespace Syrator.Gift.Paytronix
{
    /// <summary>
    /// Program ids placed in HeaderInfo.programId; balance inquiry and the wallet map use PX, while
    /// value-changing gift operations use SV.
    /// </summary>
    public class PaytronixIdConstants
    {
        // Loyalty ProgId
        public const string ProgramIdPX				= "PX";
        // Stored Value ProgId
        public const string ProgramIdSV				= "SV";
        // Loyalty + Charged Gift Points PID
        public const string ProgramIdLP				= "LP";
        // For Gift, only "POS" is valid for SenderID
        public const string SenderId					= "POS";
    }
}
