namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces
{
    /// <summary>
    /// The contract of <see cref="Request.Model.VoidData"/> (which carries no members).
    /// </summary>
    public interface IVoidData
    {
    }
}
