/*
 * Print-job contract: a fixed printer id and methods that append left, centered, right-aligned or
 * blank lines.
 */
namespace Pos.Interfaces
{
    public interface IPrintJob
    {
        int PrinterId { get; }

        void AddCenteredLine(string line);
        void AddLine(string line);
        void AddNewLine();
        void AddRightLine(string line);
    }
}
