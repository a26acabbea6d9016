/*
 * Carries the image, sound, web content and location id lists that a changeset package handler
 * passes along.
 */
using System.Collections.Generic;

namespace Pos.Settings.ChangesetPackages
{
    public class ChangesetPackageHandlerArg
    {
        public List<int> ImageIds { get; set; }
        public List<int> SoundIds { get; set; }
        public List<System.Guid> WebContentIds { get; set; }
        public List<System.Guid> LocationIds { get; set; }
    }
}
