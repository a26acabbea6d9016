/*
 * Describes one sound: its bytes, ids, name and trigger, plus flags and id lists that limit it to
 * certain destinations and terminals.
 */
using System.Collections.Generic;

namespace Pos.Windows.Interfaces.Models
{
    /// <summary>
    ///  Defines the properties for an audio model.
    /// </summary>
    public interface IAudioModel
    {
        /// <summary>
        /// Data and Id are read-only; every other member can be set.
        /// </summary>
        byte[] Data { get; }
        int Id { get; }
        int SoundId { get; set; }
        string Name { get; set; }
        TriggerPromptType Trigger { get; set; }
        bool LimitDestinations { get; set; }
        bool LimitKitchenDisplays { get; set; }
        IEnumerable<int> ValidDestinationIds { get; set; }
        IEnumerable<int> ValidTerminalIds { get; set; }
    }
}
