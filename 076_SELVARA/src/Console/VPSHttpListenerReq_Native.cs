/*
 * Adapts a platform HttpListenerRequest to the VPSHttpListenerReq base so callers read request
 * data through the program's own type. Every member forwards straight to the held request without
 * caching or converting anything. Values, collections and streams are therefore the platform's own
 * objects.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Specialized;
using System.Security.Cryptography.X509Certificates;

namespace SELVARA.Console
{
  public class VPSHttpListenerReq_Native : VPSHttpListenerReq
  {
    private HttpListenerRequest _innerRequest;

    public VPSHttpListenerReq_Native(HttpListenerRequest req)
      : base()
    {
      _innerRequest = req;
    }

    public override int ClientCertificateError
    {
      get { return _innerRequest.ClientCertificateError; }
    }

    public override long ContentLength64
    {
      get { return _innerRequest.ContentLength64; }
    }

    public override string ContentType
    {
      get { return _innerRequest.ContentType; }
    }

    public override NameValueCollection Headers
    {
      get { return _innerRequest.Headers; }
    }

    public override string HttpMethod
    {
      get { return _innerRequest.HttpMethod; }
    }


    public override Stream InputStream
    {
      // Returns the platform body stream itself rather than a copy. Bytes one caller reads are
      // consumed and cannot be read again through another wrapper of the same request.
      get { return _innerRequest.InputStream; }
    }

    public override bool IsSecureConnection
    {
      get { return _innerRequest.IsSecureConnection; }
    }

    public override string RawUrl
    {
      get { return _innerRequest.RawUrl; }
    }

    public override System.Net.IPEndPoint RemoteEndPoint
    {
      get { return _innerRequest.RemoteEndPoint; }
    }

    public override Guid RequestTraceIdentifier
    {
      get { return _innerRequest.RequestTraceIdentifier; }
    }

    public override Uri Url
    {
      get { return _innerRequest.Url; }
    }

    public override string UserHostName
    {
      get { return _innerRequest.UserHostName; }
    }

    /// <summary>
    /// Passes through to the platform call. ClientCertificateError holds the error code for
    /// validating the returned certificate.
    /// </summary>
    public override X509Certificate2 GetClientCertificate()
    {
      return _innerRequest.GetClientCertificate();
    }
  }
}
