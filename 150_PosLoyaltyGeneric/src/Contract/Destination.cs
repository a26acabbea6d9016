/*
 * A destination sent with a receipt request, named by id.
 */
namespace Pos.Loyalty.Generic.Contract
{
    public class Destination
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
