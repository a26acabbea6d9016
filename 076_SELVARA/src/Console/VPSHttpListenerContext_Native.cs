/*
 * Exposes a platform HttpListenerContext through the VPS request and response types. Each read of
 * Request or Response builds a new wrapper, and Response is also handed a new request wrapper.
 */
using System;
using System.Net;

namespace SELVARA.Console
{
  public class VPSHttpListenerContext_Native : VPSHttpListenerContext
  {
    private HttpListenerContext _innerContext;

    public VPSHttpListenerContext_Native(HttpListenerContext context)
      : base()
    {
      _innerContext = context;
    }

    public override VPSHttpListenerReq Request
    {
      get { return new VPSHttpListenerReq_Native(_innerContext.Request); }
    }

    public override VPSHttpListenerResp Response
    {
      get { return new VPSHttpListenerResp_Native(_innerContext.Response, Request); }
    }
  }
}
