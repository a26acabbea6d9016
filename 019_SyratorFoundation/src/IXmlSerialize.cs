/*
 * Pairs a Read and a Write call, so that each type handles its own XML form through IXmlReader and
 * IXmlWriter.
 */
namespace Syrator.Foundation
{
	public interface IXmlSerialize
	{
		void Read( IXmlReader reader );
		void Write( IXmlWriter writer );
	}
}
