/*
 * Declares the abstract ordering client, which sits on top of the payment client and adds
 * process-wide hardware, messaging, tokenization and prepaid-item services. Employee lookup by
 * fingerprint and print-job handling are left to subclasses. The static properties are shared
 * across all instances. The prepaid item processor is built lazily by the helper's factory method.
 * That method returns null unless the terminal selects InComm and the InComm settings are present,
 * or the fake processor is in use.
 */
using System;
using System.Collections.Generic;
using Syrator.Hardware;
using Syrator.Hardware.Interfaces;
using Syrator.Hardware.Pager;
using Syrator.Sms;
using Pos.CompCard.Core;
using Pos.Geocoding;
using Payment.Common;
using Pos.Global.Settings;
using Pos.Loyalty.Core;
using Pos.PrepaidItems;
using Pos.State;
using Pos.Windows;
using Pos.Windows.Interfaces;
using Payment;
using Pos;
using Pos.Windows.Ordering.Tasks;
using Pos.Historical;
using Syrator.FeatureFlags.Abstractions;
using Pos.Utilities;
using Pos.Common.Mvvm;
using Pos.Windows.Ordering.ViewModels;
using Syrator.Utilities.Common;
using Payment.ExternalProcessor;
using Pos.State.Ordering;
using Pos.Core;
using Pos.Windows.Interfaces.Models;
using Pos.State.Data;
using Pos.State.Processing;
using Syrator.Core;
using Pos.Windows.Exceptions;
using Pos.Clients;
using Syrator.Windows;
using Pos.Windows.Enums;
using Pos.Reports;
using Microsoft.Extensions.Logging;

namespace Pos.Windows.Ordering
{
  public abstract class OrderingClient : OrderingPaymentClient, IOrderingClient
  {
    /// <summary>
    /// Lazy defers the factory call until PrepaidItemProcessor is first read. In its default
    /// thread-safe mode it runs the factory once and caches the result, even a null.
    /// </summary>
    private static readonly Lazy<IPrepaidItemProcessor> _prepaidItemProcessor = new Lazy<IPrepaidItemProcessor>(OrderingPrepaidItemHelper.CreatePrepaidItemProcessor);

    protected OrderingClient(Guid id,
                             string name,
                             TerminalType terminalType,
                             IApplicationUtility applicationUtility,
                             IBaseConnectivityModel connectivityViewModel,
                             ILoggerFactory loggerFactory,
                             IClientInterface clientInterface)
      : base(id, name, terminalType, applicationUtility, connectivityViewModel, loggerFactory, clientInterface)
    {
      // The list is static, so each constructor call replaces it with an empty one. Any displays
      // added through an earlier instance are dropped.
      OrderConfirmationDisplayDevices = new List<IOrderConfirmationDisplay>();
    }

    public static OrderingClient Instance
    {
      get
      {
        // The cast uses as, so this returns null rather than throwing when the current client is
        // not an ordering client.
        return PosWindowsClient.Instance as OrderingClient;
      }
    }
    public IGeocodingProvider GeocodingProvider { get; set; }

    public static List<IOrderConfirmationDisplay> OrderConfirmationDisplayDevices { get; private set; }

    public static IPagerTransmitter PagerTransmitter { set; get; }

    /// <summary>
    /// Gets the phone provider.
    /// </summary>
    public static Syrator.Sms.ISendSms Sms { get; set; }

    public static Syrator.Tokenization.ITokenizeCreditCards Tokenization { get; set; }

    public static IPrepaidItemProcessor PrepaidItemProcessor
    {
      get { return _prepaidItemProcessor.Value; }
    }

    public abstract Employee GetEmployeeByFingerprint(byte[] fingerprint);

    protected internal abstract void ProcessPrintJob(PrintJob job, DateTime expirationDate);
  }
}
