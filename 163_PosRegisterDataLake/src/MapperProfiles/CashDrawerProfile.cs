using SyratorInStoreDataMeshContracts = Syrator.InStoreDataMesh.Contracts;
using PosState = Pos.State;

namespace Pos.Register.DataLake.MapperProfiles
{
  /// <summary>
  /// Contains information on how to map objects of related types.
  /// </summary>
  public class CashDrawerProfile : AutoMapper.Profile
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CashDrawerProfile"/> class.
    /// </summary>
    public CashDrawerProfile()
    {
      // Id is set from the dictionary key in MapCashDrawers, so it is ignored here to avoid an
      // unmapped-member configuration error.
      CreateMap<PosState.CashDrawerState, SyratorInStoreDataMeshContracts.CashDrawer>()
        .ForMember(dst => dst.Id, opt => opt.Ignore())
        .ForMember(dst => dst.TillNumber, opt =>
        {
          opt.MapFrom(src => MapperUtilities.ResolveNullable(src.TillNumber));
        });
    }
  }
}
