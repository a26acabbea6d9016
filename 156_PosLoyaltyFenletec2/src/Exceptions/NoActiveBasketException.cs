namespace Pos.Loyalty.Fenletec2.Exceptions
{
    /// <summary>
    /// A discount basket call that Fenletec answered with no basket (none is active for the user).
    /// </summary>
    public class NoActiveBasketException : Fenletec2Exception
    {
        public NoActiveBasketException(string message)
            : base(message)
        {
        }
    }
}
