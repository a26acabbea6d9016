/*
 * Wraps one platform HttpListener, created in the constructor, behind the VPSHttpListener base.
 * Configuration, Start, Stop and context retrieval are forwarded to it, and each received context
 * comes back wrapped in VPSHttpListenerContext_Native. An authentication selector in the program's
 * own delegate type is bridged by a single platform delegate. That delegate converts each incoming
 * request with VPSHttpListenerReq.Create and then calls the stored selector.
 */
using System;
using System.Net;

namespace SELVARA.Console
{
  public class VPSHttpListener_Native : VPSHttpListener
  {
    private VPSAuthenticationSchemeSelector _authSchemeSelectorDelegate;
    private HttpListener _innerListener = null;
    /// <summary>
    /// Built once on the first set and reused. It reads _authSchemeSelectorDelegate on every call
    /// instead of capturing it.
    /// </summary>
    private AuthenticationSchemeSelector _innerSchemeSelector = null;

    public VPSHttpListener_Native() : base()
    {
      _innerListener = new HttpListener();
    }

    public override System.Net.AuthenticationSchemes AuthenticationSchemes
    {
      get
      {
        return _innerListener.AuthenticationSchemes;
      }
      set
      {
        _innerListener.AuthenticationSchemes = value;
      }
    }

    /// <summary>
    /// Runs on the platform's side for each incoming request and returns the scheme the program's
    /// selector picks for that request.
    /// </summary>
    AuthenticationSchemes LocalAuthenticationSchemeSelector(HttpListenerRequest httpRequest)
    {
      return _authSchemeSelectorDelegate(VPSHttpListenerReq.Create(httpRequest));
    }

    public override VPSAuthenticationSchemeSelector AuthenticationSchemeSelectorDelegate
    {
      get
      {
        return _authSchemeSelectorDelegate;
      }
      set
      {
        if (_innerSchemeSelector == null)
          _innerSchemeSelector = new AuthenticationSchemeSelector(LocalAuthenticationSchemeSelector);

        // Because the bridge reads this field per request, assigning a new selector changes the
        // choice for later requests without building another platform delegate.
        _authSchemeSelectorDelegate = value;

        _innerListener.AuthenticationSchemeSelectorDelegate = _innerSchemeSelector;
      }
    }

    public override bool IgnoreWriteExceptions
    {
      get
      {
        return _innerListener.IgnoreWriteExceptions;
      }
      set
      {
        _innerListener.IgnoreWriteExceptions = value;
      }
    }

    public override bool IsListening
    {
      get { return _innerListener.IsListening; }
    }

    public override System.Net.HttpListenerPrefixCollection Prefixes
    {
      get { return _innerListener.Prefixes; }
    }

    public override VPSHttpListenerContext EndGetContext(IAsyncResult asyncResult)
    {
      return new VPSHttpListenerContext_Native(_innerListener.EndGetContext(asyncResult));
    }

    public override VPSHttpListenerContext GetContext()
    {
      return new VPSHttpListenerContext_Native(_innerListener.GetContext());
    }

    public override void Start()
    {
      _innerListener.Start();
    }

    public override void Stop()
    {
      _innerListener.Stop();
    }

    protected override void DisposeAll()
    {
      // The null check makes a repeated DisposeAll call do nothing instead of closing twice.
      if (_innerListener != null)
      {
        _innerListener.Close();
        _innerListener = null;
      }
    }
  }
}
