/*
 * Declares an async contract turning an object into JSON text plus a hash.
 */
using System.Threading.Tasks;

namespace Syrator.InStoreDataMesh.TerminalComponents
{
	public interface IOutboxDataEncoder
	{
		Task<(string dataJson, string dataHash)> EncodeDataAsync(object data);
	}
}
