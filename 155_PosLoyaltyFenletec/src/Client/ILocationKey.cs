/*
 * Gives request types one shared location key property to set.
 */
namespace Pos.Loyalty.Fenletec.Client
{
    public interface ILocationKey
    {
        string LocationKey { get; set; }
    }
}
