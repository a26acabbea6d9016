namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    /// <summary>
    /// The contract of <see cref="Request.Model.EMVDetailsData"/> (which carries no members).
    /// </summary>
    public interface IEMVDetailsData
    {
    }
}
