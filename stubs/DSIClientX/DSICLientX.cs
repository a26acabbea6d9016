// Stand-in for the DSIClientX ActiveX control (DSICLIENTXLib), the card processor's client that
// is installed on a Windows register. It is not installed here: creating it fails as a COM class
// that is not registered, which the Mercury processors report as "not installed".
using System.Runtime.InteropServices;

namespace DSICLIENTXLib
{
    public class DSICLientX
    {
        public DSICLientX()
        {
            throw new COMException("Class not registered", -2147221164);
        }

        public void SetConnectTimeout(int seconds)
        {
        }

        public void ServerIPConfig(string addresses, int flags)
        {
        }

        public string ProcessTransaction(string transaction, int flags, string password, string options)
        {
            return null;
        }
    }
}
