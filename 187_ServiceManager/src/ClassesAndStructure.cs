using System.Xml.Serialization;
using System.Xml.XPath;
using System.Net.Sockets;
using System.Security.Principal;

namespace ServiceManager
{
}
