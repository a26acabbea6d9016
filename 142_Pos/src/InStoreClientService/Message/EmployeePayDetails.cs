using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// What the service sends as EmployeePayDetails; no caller reads a field of it, so it carries none.
    /// </summary>
    public class EmployeePayDetails : ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
        }

        void ISerialize.Write(IWriter writer)
        {
        }
    }
}
