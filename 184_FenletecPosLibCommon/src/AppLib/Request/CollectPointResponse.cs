using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.AppLib.Request
{}
