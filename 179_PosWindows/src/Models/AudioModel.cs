/*
 * Combines a kitchen sound record and its audio record into one bindable model, copying the
 * kitchen sound's id, name, trigger, limit flags and valid id lists, then the audio's bytes and
 * id. Data and Id have private setters, so only the constructor assigns them; the other properties
 * can be changed afterwards, each through SetProperty from the base class.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Common.Mvvm.Base;
using Pos.Windows.Interfaces.Models;

namespace Pos.Windows.Models
{
    public class AudioModel : ComputedBindableBase, IAudioModel
    {
        private byte[] _data;
        private int _id;
        private int _soundId;
        private string _name;
        private TriggerPromptType _trigger;
        private bool _limitDestinations;
        private bool _limitKitchenDisplays;
        /// <summary>
        /// Typed as IEnumerable, but the constructor fills both with List instances.
        /// </summary>
        private IEnumerable<int> _validDestinationIds;
        private IEnumerable<int> _validTerminalIds;

        public byte[] Data
        {
            get { return _data; }
            private set { SetProperty(ref _data, value); }
        }

        public int Id
        {
            get { return _id; }
            private set { SetProperty(ref _id, value); }
        }

        public int SoundId
        {
            get { return _soundId; }
            set { SetProperty(ref _soundId, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public TriggerPromptType Trigger
        {
            get { return _trigger; }
            set { SetProperty(ref _trigger, value); }
        }

        public bool LimitDestinations
        {
            get { return _limitDestinations; }
            set { SetProperty(ref _limitDestinations, value); }
        }

        public bool LimitKitchenDisplays
        {
            get { return _limitKitchenDisplays; }
            set { SetProperty(ref _limitKitchenDisplays, value); }
        }

        public IEnumerable<int> ValidDestinationIds
        {
            get { return _validDestinationIds; }
            set { SetProperty(ref _validDestinationIds, value); }
        }

        public IEnumerable<int> ValidTerminalIds
        {
            get { return _validTerminalIds; }
            set { SetProperty(ref _validTerminalIds, value); }
        }

        /// <summary>
        /// Two ids are kept: Id comes from the kitchen sound, SoundId from the audio record.
        /// </summary>
        public AudioModel(KitchenSound kitchenSound, Sound audio)
        {
            Id = kitchenSound.Id;
            Name = kitchenSound.Name;
            Trigger = kitchenSound.Trigger;
            LimitDestinations = kitchenSound.LimitDestinations;
            LimitKitchenDisplays = kitchenSound.LimitKitchenDisplays;

            // Wrapping the projection in a new List runs Select once here, so later reads do not
            // re-run the query against the kitchen sound.
            ValidDestinationIds = new List<int>(kitchenSound.ValidDestinations.Select(x => x.Id));
            ValidTerminalIds = new List<int>(kitchenSound.ValidTerminalIds.Select(x => x.Id));

            Data = audio.Bytes;
            SoundId = audio.Id;
        }
    }
}
