/*
 * Defines a base HTTP request type and a static factory that picks a concrete request class from
 * the outbound SSL handler setting in TCPCommNv2. Request settings are kept in protected fields
 * behind virtual properties, so a derived type can read the values a caller set or override any
 * property. Create checks the handler first and calls SSL_SetHandlerType only while it still reads
 * UNKNOWN, then switches on it. Most properties are plain pass-throughs to their fields. Disposal
 * goes through the explicit IDisposable.Dispose, which calls DisposeAll.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Security.Cryptography.X509Certificates;

namespace SELVARA.Console
{
    /// <summary>
    /// VPSHttpReq is the base class for HTTP requests;
    /// Create returns the implementation matching the configured SSL handler
    /// </summary>
    public class VPSHttpReq : IDisposable
    {
        /// <summary>
        /// Static and false here, so each call to Create that has to resolve the handler passes
        /// false to SSL_SetHandlerType unless other code changes this flag.
        /// </summary>
        protected static bool isDebug = false;

        #region Protected members
        protected RequestCachePolicy _CachePolicy;
        protected string _Accept;
        protected Uri _Address;
        protected bool _AllowWriteStreamBuffering;
        /// <summary>
        /// Stays null until the first read of ClientCertificates creates it.
        /// </summary>
        protected X509CertificateCollection _ClientCertificates = null;
        protected long _ContentLength;
        protected string _ContentType;
        protected ICredentials _Credentials;
        protected bool _HaveResponse;        
        protected WebHeaderCollection _Headers;
        protected bool _KeepAlive;
        protected string _Method;
        protected bool _PreAuthenticate;
        protected Version _ProtocolVersion;
        protected IWebProxy _Proxy;
        protected int _ReadWriteTimeout;
        protected bool _SendChunked;
        protected int _Timeout;
        protected bool _UseDefaultCredentials = false;
        protected string _UserAgent;
        #endregion

        #region Constructors
        /// <summary>
        /// Protected, so outside code gets an instance only through Create or a derived type.
        /// </summary>
        protected VPSHttpReq()
        {

        }
        #endregion

        #region Public properties
        public virtual RequestCachePolicy CachePolicy
        {
            get
            {
                return _CachePolicy;
            }

            set
            {
                _CachePolicy = value;
            }
        }

        /// <summary>
        /// requestUriString goes unchanged to the VPSHttpReq_Native constructor; nothing here
        /// parses or checks it.
        /// </summary>
        public static VPSHttpReq Create(string requestUriString)
        {
            // Resolving the handler happens before the switch, which reads HTTPS_Handler_OUT again
            // and sees any value SSL_SetHandlerType stored.
            if (TCPCommNv2.HTTPS_Handler_OUT == TCPCommNv2.SSLHandler.UNKNOWN) TCPCommNv2.SSL_SetHandlerType(isDebug);

            switch (TCPCommNv2.HTTPS_Handler_OUT)
            {
                case TCPCommNv2.SSLHandler.SBB:
                    return null;
                // DEFAULT and any value not listed fall through to the native implementation,
                // including UNKNOWN if resolving left it unchanged.
                case TCPCommNv2.SSLHandler.DEFAULT:
                default:
                    return new VPSHttpReq_Native(requestUriString);
            }
        }

        public virtual string Accept
        {
            get
            {
                return _Accept;
            }

            set
            {
                _Accept = value;
            }
        }

        /// <summary>
        /// Read-only: only this class or a derived type can assign _Address.
        /// </summary>
        public virtual Uri Address
        {
            get
            {
                return _Address;
            }
        }

        public virtual bool AllowWriteStreamBuffering
        {
            get
            {
                return _AllowWriteStreamBuffering;
            }

            set
            {
                _AllowWriteStreamBuffering = value;
            }
        }

        public virtual X509CertificateCollection ClientCertificates
        {
            get
            {
                // Creating the collection on first read lets callers add certificates without a
                // null check. If a caller sets the property to null, the next read creates a fresh
                // empty collection.
                if (_ClientCertificates == null) _ClientCertificates = new X509CertificateCollection();
                return _ClientCertificates;
            }

            set
            {
                _ClientCertificates = value;
            }
        }

        public virtual long ContentLength
        {
            get
            {
                return _ContentLength;
            }

            set
            {
                _ContentLength = value;
            }
        }

        public virtual string ContentType
        {
            get
            {
                return _ContentType;
            }

            set
            {
                _ContentType = value;
            }
        }

        public virtual ICredentials Credentials
        {
            get
            {
                return _Credentials;
            }

            set
            {
                _Credentials = value;
            }
        }

        /// <summary>
        /// Read-only and false by default; it changes only if a derived type assigns _HaveResponse.
        /// </summary>
        public virtual bool HaveResponse
        {
            get
            {
                return _HaveResponse;
            }
        }

        public virtual WebHeaderCollection Headers
        {
            get
            {
                return _Headers;
            }

            set
            {
                _Headers = value;
            }
        }

        public virtual bool KeepAlive
        {
            get
            {
                return _KeepAlive;
            }

            set
            {
                _KeepAlive = value;
            }
        }

        public virtual string Method
        {
            get
            {
                return _Method;
            }

            set
            {
                _Method = value;
            }
        }

        public virtual bool PreAuthenticate
        {
            get
            {
                return _PreAuthenticate;
            }

            set
            {
                _PreAuthenticate = value;
            }
        }

        public virtual Version ProtocolVersion
        {
            get
            {
                return _ProtocolVersion;
            }

            set
            {
                _ProtocolVersion = value;
            }
        }

        public virtual IWebProxy Proxy
        {
            get
            {
                return _Proxy;
            }

            set
            {
                _Proxy = value;
            }
        }

        public virtual int ReadWriteTimeout
        {
            get
            {
                return _ReadWriteTimeout;
            }

            set
            {
                _ReadWriteTimeout = value;
            }
        }

        /// <summary>
        /// The base getter returns null rather than _Address, so RequestUri has a value only in a
        /// type that overrides it.
        /// </summary>
        public virtual Uri RequestUri
        {
            get
            {
                return null;
            }
        }

        public virtual bool SendChunked
        {
            get
            {
                return _SendChunked;
            }

            set
            {
                _SendChunked = value;
            }
        }

        /// <summary>
        /// The base getter returns null.
        /// </summary>
        public virtual ServicePoint ServicePoint
        {
            get
            {
                return null;
            }
        }

        public virtual int Timeout
        {
            get
            {
                return _Timeout;
            }

            set
            {
                _Timeout = value;
            }
        }

        /// <summary>
        /// Unlike the other properties this one is not virtual, so a derived type cannot override
        /// how it is read or stored.
        /// </summary>
        public bool UseDefaultCredentials
        {
            get
            {
                return _UseDefaultCredentials;
            }

            set
            {
                _UseDefaultCredentials = value;
            }
        }

        public virtual string UserAgent
        {
            get
            {
                return _UserAgent;
            }

            set
            {
                _UserAgent = value;
            }
        }
        #endregion

        #region Public Methods        
        /// <summary>
        /// The base returns null, so a caller gets a writable body stream only from a type that
        /// overrides this.
        /// </summary>
        public virtual Stream GetRequestStream()
        {
            return null;
        }

        /// <summary>
        /// The base returns null; a caller using the base type directly must handle a null
        /// response.
        /// </summary>
        public virtual VPSHttpResp GetResponse()
        {
            return null;
        }
        #endregion

        #region IDisposable Support
        /// <summary>
        /// Empty here. It is the only method Dispose calls, so cleanup has to go in an override.
        /// </summary>
        protected virtual void DisposeAll()
        {
            
        }

        /// <summary>
        /// As an explicit interface member it runs only through an IDisposable reference, for
        /// example a using statement, not as a public method on VPSHttpReq.
        /// </summary>
        void IDisposable.Dispose()
        {
            DisposeAll();
        }
        #endregion
    }
}
