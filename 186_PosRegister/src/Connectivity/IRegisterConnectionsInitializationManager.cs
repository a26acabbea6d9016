/*
 * Contract for starting the register's connections. Connect and ConnectToPrimaryConnection begin
 * attempts, and ServerConnectionFailed and StateInitializedSuccessfully report outcomes back.
 * Three events and a completion flag expose progress, and IDisposable lets implementers release
 * what they hold.
 */
using System;

namespace Pos.Register.Connectivity
{
    public interface IRegisterConnectionsInitializationManager : IDisposable
    {
        bool RegisterConnectionsInitializationComplete { get; }

        event EventHandler ConnectionAttemptToPrimaryFailed;
        event EventHandler RegisterConnectionsInitializationCompleted;
        event EventHandler ServerConnectionInitialized;

        void Connect();

        void ConnectToPrimaryConnection();

        void ServerConnectionFailed();

        void StateInitializedSuccessfully();
    }
}
