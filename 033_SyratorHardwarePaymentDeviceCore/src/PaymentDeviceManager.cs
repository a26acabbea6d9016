/*
 * Runs payment device requests on behalf of derived managers and turns each raw device result into
 * a manager result carrying the result code, an optional status message and receipt lines.
 * Exceptions thrown by a request are logged and turned into error results rather than rethrown.
 * Two static helpers pass print jobs to one shared receipt previewer and ignore any failure it
 * raises.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Syrator.Collections.Generic;
using Syrator.Hardware.PaymentDevice.Core.Resources;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos;
using Pos.Windows;

namespace Syrator.Hardware.PaymentDevice.Core
{
  public abstract class PaymentDeviceManager : IPaymentDeviceManager
  {
    /// <summary>
    /// Static, so every manager instance and both preview overloads share one previewer.
    /// </summary>
    private static readonly ReceiptPreviewer _receiptPreviewer = new ReceiptPreviewer();

    private readonly ILogger _logger;

    protected PaymentDeviceManager(ILogger logger)
    {
      _logger = logger;
    }

    /// <summary>
    /// The result code is copied as is; the message and receipt lines are unpacked only when their
    /// keys are present. COM, IO, runtime binder and socket exceptions give DeviceError, and any
    /// other exception gives InternalError, including one from a request that returns null.
    /// </summary>
    protected PaymentDeviceManagerResult Execute(Func<PaymentDeviceResult> request)
    {
      try
      {
        var requestResult = request();
        var managerResult = new PaymentDeviceManagerResult(requestResult.ResultCode);
        var packager      = new PaymentDevicePackager(requestResult.ResultData);

        // Result data is keyed by the field's enum name, so the key check uses ToString to match
        // it.
        if (requestResult.ResultData.ContainsKey(PaymentDeviceField.StatusMessage.ToString()))
        {
          managerResult.Message = packager.Unpack<string>(PaymentDeviceField.StatusMessage);
        }

        if (requestResult.ResultData.ContainsKey(PaymentDeviceField.ReceiptLines.ToString()))
        {
          var receiptLines = packager.Unpack<List<string>>(PaymentDeviceField.ReceiptLines);
          // A null unpack leaves PrintData as the empty list set by the result's initializer.
          if (receiptLines != null)
          {
            managerResult.PrintData.AddRange(receiptLines);
          }
        }

        return managerResult;
      }
      catch (COMException ex)
      {
        LogError(Messages.UnexpectedException, ex);
        return new PaymentDeviceManagerResult(PaymentDeviceResultCode.DeviceError, exception: ex);
      }
      catch (IOException ex)
      {
        LogError(Messages.UnexpectedException, ex);
        return new PaymentDeviceManagerResult(PaymentDeviceResultCode.DeviceError, exception: ex);
      }
      catch (RuntimeBinderException ex)
      {
        LogError(Messages.UnexpectedException, ex);
        return new PaymentDeviceManagerResult(PaymentDeviceResultCode.DeviceError, exception: ex);
      }
      catch (SocketException ex)
      {
        LogError(Messages.UnexpectedException, ex);
        return new PaymentDeviceManagerResult(PaymentDeviceResultCode.DeviceError, exception: ex);
      }
      catch (Exception ex)
      {
        LogError(Messages.UnexpectedException, ex);
        return new PaymentDeviceManagerResult(PaymentDeviceResultCode.InternalError, exception: ex);
      }
    }

    /// <summary>
    /// Write an exception's information to the log
    /// </summary>
    /// <param name="exception">The exception to log</param>
    private void LogError(string message, Exception exception = null)
    {
      // With a null logger, errors are not recorded anywhere.
      _logger?.LogError(exception, message);
    }

    /// <summary>
    /// Pass the job to the receipt previewer.
    /// </summary>
    public static void PreviewPaymentDeviceReceipt(PrintJob job)
    {
      try
      {
        _receiptPreviewer.DumpPaymentDeviceReceipt(job);
      }
      catch
      {
        // We don't care if this fails since it isn't required for core functionality.
      }
    }

    /// <summary>
    /// Pass the jobs to the receipt previewer.
    /// </summary>
    public static void PreviewPaymentDeviceReceipt(IEnumerable<PrintJob> jobs)
    {
      try
      {
        foreach (var job in jobs)
        {
          // Each job goes through the single-job overload, which catches its own failures, so one
          // failed preview does not stop the rest.
          PreviewPaymentDeviceReceipt(job);
        }
      }
      catch
      {
        // We don't care if this fails since it isn't required for core functionality.
      }
    }
  }
}
