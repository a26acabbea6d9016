/*
 * Configures AutoMapper maps from Image and Sound contracts to Pos media types. Identity and state
 * flags are excluded from mapping, the optional creation time is converted to UTC, and the payload
 * bytes move to Bytes.
 */
using AutoMapper;
using Syrator.InStoreFrontendService.Contracts.Media;
using Syrator.Foundation;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    public class MediaProfile : Profile
    {
        public MediaProfile()
        {
            // Ignored members are left untouched by this map, so they keep whatever the
            // destination already holds or its default.
            CreateMap<Image, Pos.Image>()
                .ForMember(dst => dst.EntityId, opt => opt.Ignore())
                .ForMember(dst => dst.Bitmap, cfg => cfg.Ignore())
                .ForMember(dst => dst.IsDeleted, cfg => cfg.Ignore())
                .ForMember(dst => dst.IsLocked, cfg => cfg.Ignore())
                .ForMember(dst => dst.IsOverridden, cfg => cfg.Ignore())
                .ForMember(dst => dst.CreatedTime, cfg => cfg.ResolveUsing(src => src.CreatedTime?.UtcDateTime))
                .ForMember(dst => dst.Bytes, cfg => cfg.MapFrom(src => src.ImageBytes))
                .AfterMap((src, dst, opt) =>
                {
                    // A zero-length payload is normalized to null, so consumers see null for both
                    // "absent" and "empty"; for example, ImageBytes = new byte[0] is first copied,
                    // then cleared here.
                    if ((src.ImageBytes?.Length ?? 0) == 0)
                    {
                        dst.Bytes = null;
                    }
                });

            CreateMap<Sound, Pos.Sound>()
                .ForMember(dst => dst.EntityId, opt => opt.Ignore())
                .ForMember(dst => dst.IsDeleted, cfg => cfg.Ignore())
                .ForMember(dst => dst.IsLocked, cfg => cfg.Ignore())
                .ForMember(dst => dst.IsOverridden, cfg => cfg.Ignore())
                .ForMember(dst => dst.CreatedTime, cfg => cfg.ResolveUsing(src => src.CreatedTime?.UtcDateTime))
                .ForMember(dst => dst.Bytes, cfg => cfg.MapFrom(src => src.SoundBytes))
                .AfterMap((src, dst, opt) =>
                {
                    // Same rule as for images: an empty or null SoundBytes leaves Bytes null.
                    if ((src.SoundBytes?.Length ?? 0) == 0)
                    {
                        dst.Bytes = null;
                    }
                });
        }
    }
}
