using System;
using System.Linq;
using System.IO;
using System.Net;

namespace SELVARA.Console
{
  /// <summary>
  /// Normal http response received.
  /// </summary>
  public class VPSHttpResp_Native : VPSHttpResp
  {
    /// <summary>
    /// Internal HttpWebResponse
    /// </summary>
    private HttpWebResponse _internalResp = null;

    /// <summary>
    /// Constructor
    /// </summary>
    public VPSHttpResp_Native() : base()
    {
    }

    /// <summary>
    /// Set internal webresponse
    /// </summary>
    public bool Create(HttpWebResponse webResp)
    {
      // Always returns true; the response is adopted as is, with no check for null.
      this.SetInternalStream(webResp);
      return true;
    }

    public void SetInternalStream(HttpWebResponse webResponse)
    {
      _internalResp = webResponse;
    }

    /// <summary>
    /// Close stream.
    /// </summary>
    public override void Close()
    {
      // Throws NullReferenceException if no response was set. Closing releases the connection, so
      // any stream from GetResponseStream becomes unusable.
      _internalResp.Close();
    }


    #region IVPSHttpResponse Members

    /// <summary>
    /// Return response header
    /// </summary>
    public override WebHeaderCollection Headers
    {
      get { return _internalResp.Headers; }
    }

    /// <summary>
    /// Get stream to read response from server
    /// </summary>
    public override Stream GetResponseStream()
    {
      return _internalResp.GetResponseStream();
    }


    /// <summary>
    /// Response status code
    /// </summary>
    public override HttpStatusCode StatusCode
    {
      get { return _internalResp.StatusCode; }
    }

    /// <summary>
    /// Content Length
    /// </summary>
    public override long ContentLength
    {
      // Returns -1 when the server sent no Content-Length header, for example with chunked
      // transfer.
      get { return _internalResp.ContentLength; }
    }

    #endregion

    protected override void DisposeAll()
    {
      // Drops the reference without closing, so Close must be called first or the connection stays
      // held.
      this._internalResp = null;
    }
  }
}
