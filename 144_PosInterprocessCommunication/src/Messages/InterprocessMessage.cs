/*
 * Base type for every message passed to Notify or SendMessage.
 */
using System;
using System.Runtime.Serialization;

namespace Pos.InterprocessCommunication.Messages
{
    /// <summary>
    /// Each subclass must be listed here, or a serializer reading the base-typed parameter cannot
    /// recognise it.
    /// </summary>
    [KnownType(typeof(CancelDownloadMessage))]
    [KnownType(typeof(StartApplicationMessage))]
    [KnownType(typeof(TerminalInstallMessage))]
    [KnownType(typeof(TerminalStatusMessage))]
    [KnownType(typeof(TimeSynchronizationMessage))]
    [KnownType(typeof(TerminalConnectionMessage))]
    [KnownType(typeof(PatchInstallMessage))]
    [Serializable]
    public class InterprocessMessage
    {
    }
}
