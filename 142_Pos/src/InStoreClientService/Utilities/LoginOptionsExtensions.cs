using System;
using Pos.State.Data;

namespace Pos.InStoreClientService.Utilities
{
    public static class LoginOptionsExtensions
    {
        /// <summary>
        /// Any login type other than Pin, ProximityCard or Fingerprint throws
        /// NotSupportedException.
        /// </summary>
        public static bool CanLoginViaLoginType(this ILoginOptions options, LoginType loginType)
        {
            switch (loginType)
            {
                case LoginType.Pin:
                    return options.CanLoginWithPin;

                case LoginType.ProximityCard:
                    return options.CanLoginWithCard;

                case LoginType.Fingerprint:
                    return options.CanLoginWithFinger;

                default:
                    throw new NotSupportedException();
            }
        }
    }
}
