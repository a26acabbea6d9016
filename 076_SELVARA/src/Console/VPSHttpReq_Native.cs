using System;
using System.Linq;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Cache;

namespace SELVARA.Console
{
  /// <summary>
  /// Normal native .NET implementation of VPSHttpReq
  /// </summary>
  public class VPSHttpReq_Native : VPSHttpReq
  {
    /// <summary>
    /// Internal HttpWebRequest used by ths wrapper to perform actions.
    /// </summary>
    private HttpWebRequest _internalReq = null;

    /// <summary>
    /// Constructor
    /// </summary>
    public VPSHttpReq_Native(string requestUriString)
    {
      // The cast assumes an http or https address; other schemes make Create return a different
      // WebRequest type and the cast throws InvalidCastException.
      _internalReq = (HttpWebRequest)HttpWebRequest.Create(requestUriString);
    }


    #region IVPSHttpReq Members

    /// <summary>
    /// Address of the Internet resource
    /// </summary>
    public override Uri Address
    {
      get { return _internalReq.Address; }
    }

    /// <summary>
    /// Get set the Accept string in the HTTP header
    /// </summary>
    public override string Accept
    {
      get
      {
        return _internalReq.Accept;
      }
      set
      {
        _internalReq.Accept = value;
      }
    }

    /// <summary>
    /// Buffer write stream or not
    /// </summary>
    public override bool AllowWriteStreamBuffering
    {
      get
      {
        return _internalReq.AllowWriteStreamBuffering;
      }
      set
      {
        _internalReq.AllowWriteStreamBuffering = value;
      }
    }

    /// <summary>
    /// Caching policy for this WebRequest object.
    /// </summary>
    public override RequestCachePolicy  CachePolicy
    {
      get
      {
        return _internalReq.CachePolicy;
      }
      set
      {
        _internalReq.CachePolicy = value;
      }
    }

    /// <summary>
    /// Client certificates
    /// </summary>
    public override X509CertificateCollection ClientCertificates
    {
      get
      {
        return _internalReq.ClientCertificates;
      }
      set
      {
        _internalReq.ClientCertificates = value;
      }
    }

    /// <summary>
    /// Get and set the content length of Http request
    /// </summary>
    public override long ContentLength
    {
      get
      {
        return _internalReq.ContentLength;
      }
      set
      {
        // Must be set before GetRequestStream; a negative value is rejected by HttpWebRequest, and
        // writing more bytes than this value fails.
        _internalReq.ContentLength = value;
      }
    }

    /// <summary>
    /// Content type of Http request
    /// </summary>
    public override string ContentType
    {
      get
      {
        return _internalReq.ContentType;
      }
      set
      {
        _internalReq.ContentType = value;
      }
    }


    /// <summary>
    /// Get or set the network credentials.
    /// </summary>
    public override ICredentials Credentials
    {
      get
      {
        return _internalReq.Credentials;
      }
      set
      {
        _internalReq.Credentials = value;
      }
    }

    /// <summary>
    /// Get stream to send extra data to server on this stream (the server posting data)
    /// </summary>
    public override Stream GetRequestStream()
    {
      // Once this stream is obtained, header properties such as ContentLength, Method and
      // SendChunked can no longer be changed, so set them first.
      return _internalReq.GetRequestStream();
    }

    /// <summary>
    /// Get reponse
    /// </summary>
    public override VPSHttpResp GetResponse()
    {
      VPSHttpResp_Native vpsResponse = new VPSHttpResp_Native();
      // GetResponse throws WebException for non-success status codes and network failures, so a
      // wrapper is only returned for responses the platform accepts. The caller owns the returned
      // wrapper and must close it to release the connection.
      vpsResponse.SetInternalStream((HttpWebResponse)_internalReq.GetResponse());
      return vpsResponse;
    }

    /// <summary>
    /// Whether there is response from internet resource
    /// </summary>
    public override bool HaveResponse
    {
      get { return _internalReq.HaveResponse; }
    }

    /// <summary>
    /// Headers
    /// </summary>
    public override WebHeaderCollection Headers
    {
      get
      {
        return _internalReq.Headers;
      }
      set
      {
        // Replacing the collection drops any restricted headers set through the dedicated
        // properties such as Accept or UserAgent.
        _internalReq.Headers = value;
      }
    }

    /// <summary>
    /// Get or set whether to make a persistent connection to internet resource
    /// </summary>
    public override bool KeepAlive
    {
      get
      {
        return _internalReq.KeepAlive;
      }
      set
      {
        _internalReq.KeepAlive = value;
      }
    }

    /// <summary>
    /// Http method, POST, GET etc
    /// </summary>
    public override string Method
    {
      get
      {
        return _internalReq.Method;
      }
      set
      {
        _internalReq.Method = value;
      }
    }

    /// <summary>
    /// Get or set whether pre authentication is done
    /// </summary>
    public override bool PreAuthenticate
    {
      get
      {
        return _internalReq.PreAuthenticate;
      }
      set
      {
        _internalReq.PreAuthenticate = value;
      }
    }

    /// <summary>
    /// Get or set HTTP protocol version
    /// </summary>
    public override Version ProtocolVersion
    {
      get
      {
        return _internalReq.ProtocolVersion;
      }
      set
      {
        _internalReq.ProtocolVersion = value;
      }
    }

    /// <summary>
    /// Get or set Proxy infomation
    /// </summary>
    public override IWebProxy Proxy
    {
      get
      {
        return _internalReq.Proxy;
      }
      set
      {
        _internalReq.Proxy = value;
      }
    }

    /// <summary>
    /// Get or set ReadWrite timeout
    /// </summary>
    public override int ReadWriteTimeout
    {
      get
      {
        return _internalReq.ReadWriteTimeout;
      }
      set
      {
        // Timeouts are in milliseconds; Timeout.Infinite (-1) disables them, and other negative
        // values throw.
        _internalReq.ReadWriteTimeout = value;
      }
    }

    /// <summary>
    /// Get requesting URI
    /// </summary>
    public override Uri RequestUri
    {
      get { return _internalReq.RequestUri; }
    }

    /// <summary>
    /// Get or set whether send http request in chunked mode (a bunch of data each time)
    /// </summary>
    public override bool SendChunked
    {
      get
      {
        return _internalReq.SendChunked;
      }
      set
      {
        // With chunked sending, ContentLength is not needed; the platform requires buffering or
        // chunking when the body length is unknown.
        _internalReq.SendChunked = value;
      }
    }


    /// <summary>
    /// Get the ServicePoint object to be used in current request, including connection, protocol, and other information
    /// </summary>
    public override ServicePoint ServicePoint
    {
      get
      {
        // Shared by all requests to the same host, so changes here affect other requests too.
        return _internalReq.ServicePoint;
      }
    }

    /// <summary>
    /// Get or set the request timeout
    /// </summary>
    public override int Timeout
    {
      get
      {
        return _internalReq.Timeout;
      }
      set
      {
        _internalReq.Timeout = value;
      }
    }


    /// <summary>
    /// Get or set UserAgent string
    /// </summary>
    public override string UserAgent
    {
      get
      {
        return _internalReq.UserAgent;
      }
      set
      {
        _internalReq.UserAgent = value;
      }
    }
    #endregion

    protected override void DisposeAll()
    {
      // Only drops the reference; the request itself holds no resources until a stream or response
      // is obtained, and those are owned by the caller.
      this._internalReq = null;
    }
  }
}
