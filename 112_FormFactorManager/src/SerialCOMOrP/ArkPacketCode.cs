namespace FormFactorManager.SerialCOMOrP
{
    /// <summary>
    /// The type letter of a frame written to the terminal: A answer, H host reply, N refusal
    /// (NAK), P request (encrypted where its EncFlag asks).
    /// </summary>
    public enum ArkPacketCode
    {
        A,
        H,
        N,
        P
    }
}
