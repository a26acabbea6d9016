/*
 * Builds keypad models from a stored kitchen keypad, turning each key behavior map into a key
 * model. Every model is resolved from the application service provider and then filled in.
 */
using System;
using System.IO.Ports;
using Microsoft.Extensions.DependencyInjection;
using Pos.Kitchen.Extensions;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.Windows;

namespace Pos.Kitchen.Factories
{
    public class KeyboardFactory : IKeyboardFactory
    {
        public IKeyModel CreateKeyModel(KitchenActionType actionType, char key)
        {
            IKeyModel model = PosApp.ServiceProvider.GetService<IKeyModel>();
            model.ActionType = actionType;
            model.Key = key;
            return model;
        }

        public IKeypadModel CreateKeypadModel(KitchenKeypad kitchenKeypad)
        {
            IKeypadModel model = PosApp.ServiceProvider.GetService<IKeypadModel>();
            // A missing keypad, or one of type None, yields a model with zero baud rate and port,
            // parity None and a null key list.
            if (kitchenKeypad == null || kitchenKeypad.Type == Pos.KeypadType.None)
            {
                model.Initialize(Pos.KeypadType.None, 0, 0, Parity.None, null);
            }
            else
            {
                Pos.KeypadType type = kitchenKeypad.Type.ToKitchenKeyPadType();
                // An unset baud rate, port or parity falls back to its type default before
                // conversion; for example, no baud rate gives 0.
                int baudRate = kitchenKeypad.BaudRate.GetValueOrDefault();
                byte comPort = kitchenKeypad.ComPort.GetValueOrDefault();
                var parity = kitchenKeypad.Parity.GetValueOrDefault().ToSystemParity();
                var keyList = new System.Collections.Generic.List<IKeyModel>();

                // No maps give an empty, non-null key list. A behavior without a mapping becomes a
                // key with action None.
                foreach (var keyBehaviorMap in kitchenKeypad.KeyBehaviorMaps)
                {
                    var keyModel = CreateKeyModel(keyBehaviorMap.Behavior.ToKitchenActionType(), keyBehaviorMap.Key);
                    keyList.Add(keyModel);
                }
                
                model.Initialize(type, baudRate, comPort, parity, keyList);
            }
            return model;
        }
    }
}
