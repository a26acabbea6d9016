/*
 * An image's raw bytes with id, name, version and an optional created time.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Media
{
    public class Image
    {
        public DateTimeOffset? CreatedTime { get; set; }

        public int Id { get; set; }

        public byte[] ImageBytes { get; set; }

        public string Name { get; set; }

        public int Version { get; set; }
    }
}
