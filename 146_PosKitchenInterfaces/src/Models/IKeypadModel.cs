/*
 * Holds serial keypad settings: keypad type, baud rate, a COM port number as a byte, a
 * System.IO.Ports parity, and key models. All of these are set together through Initialize.
 */
using Pos.Kitchen.Interfaces.Enums;
using System.Collections.Generic;
using System.IO.Ports;

namespace Pos.Kitchen.Interfaces.Models;

public interface IKeypadModel
{
    int BaudRate { get; }
    byte ComPort { get; }
    List<IKeyModel> KeyModels { get; }
    KeypadType KeypadType { get; }
    Parity Parity { get; }
    void Initialize(KeypadType keypadType, int baudRate, byte comPort, Parity parity, List<IKeyModel> keyModels);
}
