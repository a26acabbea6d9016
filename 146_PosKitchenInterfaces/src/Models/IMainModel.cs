/*
 * Exposes the main window's read-only size, layout and input settings, along with Initialized,
 * UpdateEventData and PropertyChanged events. CustomHeight and CustomWidth are doubles, the same
 * type as the repository's CustomApplicationHeight and CustomApplicationWidth.
 */
using Pos.Kitchen.Interfaces.Enums;
using System;
using System.ComponentModel;

namespace Pos.Kitchen.Interfaces.Models;

public interface IMainModel : IDisposable
{
    #region Properties
    double CustomHeight { get; }
    double CustomWidth { get; }
    bool IsPrimaryViewLineItemMode { get; }
    bool IsSecondaryViewLineItemMode { get; }
    bool IsSplitScreenEnabled { get; }
    bool IsTouchScreenEnabled { get; }
    ViewOrientationType ViewOrientation { get; }
    #endregion
    #region Events
    event EventHandler Initialized;
    event PropertyChangedEventHandler PropertyChanged;
    event EventHandler UpdateEventData;
    #endregion
}
