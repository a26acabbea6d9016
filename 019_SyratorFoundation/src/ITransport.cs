/*
 * Abstracts a byte transport with synchronous calls and Begin/End asynchronous pairs for
 * receiving, sending and securing, the last taking a security mode, a client or server role and a
 * certificate.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using Syrator.Foundation.Connections;

namespace Syrator.Foundation
{
    internal interface ITransport : IDisposable
    {
        string Address { get; set; }
        bool Connected { get; }
        string RemoteAddress { get; }
        void Close();
        void Connect(int timeout);
        void Disconnect();
        /// <summary>
        /// Each Begin method returns a bool, and each End method reports success as a bool, giving
        /// the byte count through an out parameter for receive and send.
        /// </summary>
        bool BeginReceive(byte[] buffer, int position, int length, AsyncCallback callback, object state);
        bool BeginSecure(SecurityMode securityMode, bool isClient, X509Certificate certificate, AsyncCallback callback, object state);
        bool BeginSend(byte[] buffer, int position, int length, AsyncCallback callback, object state);
        bool EndReceive(IAsyncResult result, out int bytesReceived);
        bool EndSecure(IAsyncResult result);
        bool EndSend(IAsyncResult result, out int bytesSent);
        bool Secure(SecurityMode securityMode, bool isClient, X509Certificate certificate, int readTimeout);
        bool Send(byte[] buffer, int position, int length);
    }
}
