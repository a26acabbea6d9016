/*
 * Read-only contract for an item that exposes a string name and a string value.
 */
namespace Syrator.Core
{
    public interface INameValuePair
    {
        string Name { get; }
        string Value { get; }
    }
}
