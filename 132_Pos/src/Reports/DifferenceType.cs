/*
 * Int-backed difference kinds numbered 1 to 6; the default value 0 matches none.
 */
namespace Pos.Reports
{
    public enum DifferenceType
    {
        DeletedLocation1 = 1,
        DeletedLocation2 = 2,
        MissingLocation1 = 3,
        MissingLocation2 = 4,
        Name = 5,
        Price = 6,
    }
}
