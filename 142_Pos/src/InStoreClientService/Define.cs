/*
 * Fixed service name and GUID constants shared by the in-store client service.
 */
using System;

namespace Pos.InStoreClientService
{
    public static class Define
    {
        public const string ServiceName = "POS";
        public static readonly Guid ServiceId = new Guid("{12302570-8D5C-4616-B7A6-3EE495F77D7C}");
    }
}
