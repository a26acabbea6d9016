/*
 * Contract for one sync client bound to a SyncDataType. It has a settable readiness flag with a
 * change callback, plus Initialize and Synchronize, which returns a bool.
 */
using System;

namespace Pos.Register.Functions.RemoteSynchronization
{
    public interface IRemoteDataSyncClient
    {
        SyncDataType DataType { get; }
        bool IsReady { get; set; }
        EventHandler IsReadyChanged { get; set; }
        void Initialize();
        bool Synchronize();
    }
}
