/*
 * Holds one keypad binding: the key character, the kitchen action it triggers and the view it
 * applies to. Each of the three values can be set from outside and goes through SetProperty.
 */
using Pos.Common.Mvvm.Base;
using Microsoft.Extensions.Logging;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;

namespace Pos.Kitchen.Models
{
    public class KeyModel : ComputedBindableBase, IKeyModel
    {
        private KitchenActionType _actionType;
        private char _key;
        private ILogger<IKeyModel> _logger;
        private int _viewId;

        public KitchenActionType ActionType
        {
            get => _actionType;
            set => SetProperty(ref _actionType, value);
        }

        public char Key
        {
            get => _key;
            set => SetProperty(ref _key, value);
        }

        public int ViewId
        {
            get => _viewId;
            set => SetProperty(ref _viewId, value);
        }

        public KeyModel(ILogger<IKeyModel> logger)
        {
            _logger = logger;
        }
    }
}
