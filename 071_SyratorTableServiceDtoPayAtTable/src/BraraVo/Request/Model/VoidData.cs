using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model
{
    public class VoidData : IVoidData
    {
    }
}
