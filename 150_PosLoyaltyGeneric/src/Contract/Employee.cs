/*
 * An employee as sent to the loyalty service.
 */
namespace Pos.Loyalty.Generic.Contract
{
    public class Employee
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
