using System;
using Pos.State.Data;

namespace Pos.InStoreClientService.Utilities
{
    public static class LoginOptionsExtensions
    {
        /// <summary>
        /// Any login type other than Pin, Card (the proximity card) or Fingerprint throws
        /// NotSupportedException.
        /// </summary>
        public static bool CanLoginViaLoginType(this ILoginOptions options, LoginType loginType)
        {
            switch (loginType)
            {
                case LoginType.Pin:
                    return options.CanLoginWithPin;

                case LoginType.Card:
                    return options.CanLoginWithCard;

                case LoginType.Fingerprint:
                    return options.CanLoginWithFinger;

                default:
                    throw new NotSupportedException();
            }
        }
    }
}
