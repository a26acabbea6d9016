/*
 * Holds the keyboard settings, the serial keypads for the primary and secondary slots, and the key
 * models indexed by key character. Because the index is a Dictionary<char, IKeyModel>, each
 * character has at most one key model.
 */
using Pos.Kitchen.Interfaces.Enums;
using System;
using System.Collections.Generic;

namespace Pos.Kitchen.Interfaces.Models;

public interface IKeyboardModel : IDisposable
{
    #region Properties
    bool HasDualKeypadConfiguration { get; }
    bool IsPrimaryKeypadTypeSerial { get; }
    bool IsSecondaryKeypadTypeSerial { get; }
    bool IsToggleActiveViewsEnabled { get; }
    bool IsTopmostDisabled { get; }
    Dictionary<char, IKeyModel> KeyModelsByKeyValue { get; }
    Syrator.Hardware.Kitchen.Keypad.IKitchenKeypad PrimarySerialKeypad { get; }
    Syrator.Hardware.Kitchen.Keypad.IKitchenKeypad SecondarySerialKeypad { get; }
    #endregion
    #region Methods
    void UpdateProperties();
    #endregion
}
