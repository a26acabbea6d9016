/*
 * Raw sound bytes with id, name and an optional created time; there is no version field.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.Media
{
    public class Sound
    {
        public DateTimeOffset? CreatedTime { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public byte[] SoundBytes { get; set; }
    }
}
