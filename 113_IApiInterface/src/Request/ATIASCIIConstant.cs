namespace IApiInterface.Request
{
    /// <summary>
    /// Separators of the ticket-display payload, named by their ASCII codes.
    /// </summary>
    public static class ATIASCIIConstant
    {
        public const string ASCII_029 = "\u001D";
        public const string ASCII_030 = "\u001E";
        public const string ASCII_031 = "\u001F";
        public const string ASCII_126 = "~";
    }
}
