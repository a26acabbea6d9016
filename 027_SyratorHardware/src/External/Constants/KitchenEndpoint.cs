/*
 * Relative resource paths for kitchen checks, with a {checkNumber} placeholder to fill in.
 */
namespace Syrator.Hardware.External.Constants
{
    public static class KitchenEndpoint
    {
        public const string CheckResource = "Site/1/Pos/Checks/{checkNumber}";
        public const string CoursesResources = "Site/1/Pos/Checks/{checkNumber}/Courses";
    }
}
