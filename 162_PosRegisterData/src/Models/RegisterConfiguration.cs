/*
 * Wraps a single value of any type in a public mutable field.
 */
namespace Pos.Register.Data.Models
{
    public class RegisterConfiguration<T>
    {
        public T Value;

        public RegisterConfiguration(T value)
        {
            Value = value;
        }
    }
}
