/*
 * Carries one settable flag with a page update, KeepSelectedIndex, which is false unless set.
 */
using System;

namespace Pos.Kitchen.Interfaces.EventArguments;

public class PageUpdatedEventArgs : EventArgs
{
    #region Properties
    public bool KeepSelectedIndex { get; set; }
    #endregion
}
