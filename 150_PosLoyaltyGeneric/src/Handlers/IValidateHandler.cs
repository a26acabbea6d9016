namespace Pos.Loyalty.Generic.Handlers
{
    public interface IValidateHandler
    {
        /// <summary>
        /// Asks the service whether the rewards on the order still hold and takes off those that
        /// do not.
        /// </summary>
        void Validate(State.Order order);
    }
}
