using Syrator.Foundation;

namespace Pos.InStoreClientService.Data
{
    /// <summary>
    /// The general-ledger export data IPosService.GetGLExportData returns; no caller reads a field
    /// of it, so it carries none.
    /// </summary>
    public class GLExportData : ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
        }

        void ISerialize.Write(IWriter writer)
        {
        }
    }
}
