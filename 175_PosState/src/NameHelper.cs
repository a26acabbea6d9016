/*
 * Maps a login type to its display name from the Names resource strings. Any value other than
 * card, fingerprint or PIN throws NotSupportedException, so a new login type needs its own case
 * here.
 */
using System;
using Pos.State.Resources;

namespace Pos.State
{
    public static class NameHelper
    {
        public static string GetLoginTypeName(Data.LoginType type)
        {
            switch (type)
            {
                case Data.LoginType.Card:
                    return Names.LoginType_Card;
                case Data.LoginType.Fingerprint:
                    return Names.LoginType_Fingerprint;
                case Data.LoginType.Pin:
                    return Names.LoginType_Pin;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
