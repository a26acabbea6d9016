namespace Pos.Loyalty.Givex.Response
{
    /// <summary>
    /// The outcome Givex gives each call; anything but Success comes with an error message.
    /// </summary>
    public enum ResultCode
    {
        Success = 0,
        Failure = 1
    }
}
