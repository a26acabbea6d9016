/*
 * EMV details element with no members; a non-null instance serializes as an empty element.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model
{
    public class EMVDetailsData : IEMVDetailsData
    {
    }
}
