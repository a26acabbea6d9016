/*
 * Maps register item state to the data-mesh Item contract, renaming Unavailable and nulling a
 * sentinel quantity.
 */
using AutoMapper;
using Syrator.InStoreDataMesh.Contracts;
using Pos.State;

namespace Pos.Register.DataLake.MapperProfiles
{
	using Item = Syrator.InStoreDataMesh.Contracts.Item;

	public class ItemProfile : Profile
	{
		public ItemProfile()
		{
			CreateMap<ItemState, Item>()
				.ForMember(dst => dst.Id, opt => opt.Ignore())
				.ForMember(dst => dst.IsUnavailable, opt => opt.MapFrom(src => src.Unavailable))
				.ForMember(dst => dst.QuantityAvailable, opt => opt.MapFrom(src => src.QuantityAvailable == -1 ? ((int?)null) : src.QuantityAvailable));
		}
	}
}
