using Newtonsoft.Json;
using Fenletec.PosLib.Common.AppLib.Request;
namespace Fenletec.PosLib.Common.AppLib.Response
{}
