/*
 * Exposes an AutoMapper MapperConfiguration and a generic Map that takes its source typed only as
 * object.
 */
using AutoMapper;

namespace InStoreFrontendService.TerminalClient.Services
{
	public interface IMapper
	{
		MapperConfiguration MapperConfiguration { get; }

		T Map<T>( object source );
	}
}
