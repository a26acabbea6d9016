/*
 * Holds MIME type string constants, nested by top-level type; here it is the Office Open XML
 * spreadsheet type.
 */
namespace Syrator.Net.Mime
{
    public static class MediaTypeNames
    {
        public static class Application
        {
            public const string Excel = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
        }
    }
}
