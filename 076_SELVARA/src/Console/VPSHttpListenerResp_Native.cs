/*
 * Adapts a platform HttpListenerResponse to the VPSHttpListenerResp base. The platform response
 * and the wrapped request are also handed to the base constructor. Status, headers, content
 * length, keep-alive and the body stream all read and write the platform object directly, so
 * changes reach the reply as soon as they are made.
 */
using System;
using System.IO;
using System.Net;

namespace SELVARA.Console
{
  public class VPSHttpListenerResp_Native : VPSHttpListenerResp
  {
    private HttpListenerResponse _innerResponse;

    public VPSHttpListenerResp_Native(HttpListenerResponse resp, VPSHttpListenerReq vpsHttpReq)
      : base(resp, vpsHttpReq)
    {
      _innerResponse = resp;
    }

    public override long ContentLength64
    {
      get
      {
        return _innerResponse.ContentLength64;
      }
      set
      {
        // The platform sends this value as the Content-Length header, so it must be set before the
        // first write to OutputStream.
        _innerResponse.ContentLength64 = value;
      }
    }

    public override string ContentType
    {
      get
      {
        return _innerResponse.ContentType;
      }
      set
      {
        _innerResponse.ContentType = value;
      }
    }

    public override WebHeaderCollection Headers
    {
      get
      {
        return _innerResponse.Headers;
      }
      set
      {
        // Replaces the whole header collection on the platform response rather than merging into
        // it.
        _innerResponse.Headers = value;
      }
    }

    public override bool KeepAlive
    {
      get
      {
        return _innerResponse.KeepAlive;
      }
      set
      {
        _innerResponse.KeepAlive = value;
      }
    }

    /// <summary>
    /// Body bytes written here go straight to the platform stream, after which status and headers
    /// can no longer change.
    /// </summary>
    public override Stream OutputStream
    {
      get
      {
        return _innerResponse.OutputStream;
      }
    }

    public override int StatusCode
    {
      get
      {
        return _innerResponse.StatusCode;
      }
      set
      {
        _innerResponse.StatusCode = value;
      }
    }

    public override string StatusDescription
    {
      get
      {
        return _innerResponse.StatusDescription;
      }
      set
      {
        _innerResponse.StatusDescription = value;
      }
    }

    /// <summary>
    /// Unlike Close, this drops the client connection without finishing the reply.
    /// </summary>
    public override void Abort()
    {
      _innerResponse.Abort();
    }

    public override void AppendHeader(string name, string value)
    {
    }

    /// <summary>
    /// Closes the platform response, ending the reply.
    /// </summary>
    public override void Close()
    {
      _innerResponse.Close();
    }

    protected override void DisposeAll()
    {
    }
  }
}
