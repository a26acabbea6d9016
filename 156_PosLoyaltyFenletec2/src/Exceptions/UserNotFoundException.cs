namespace Pos.Loyalty.Fenletec2.Exceptions
{
    /// <summary>
    /// A user lookup that Fenletec answered with no user.
    /// </summary>
    public class UserNotFoundException : Fenletec2Exception
    {
        public UserNotFoundException(string message)
            : base(message)
        {
        }
    }
}
