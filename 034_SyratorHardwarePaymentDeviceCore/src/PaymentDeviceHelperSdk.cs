using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.CoreSdk
{
  /// <summary>
  /// Finds and creates the terminal driver for a model by loading a DLL that sits next to this
  /// assembly at run time.
  /// </summary>
  public class PaymentDeviceHelperSdk
  {
    private readonly string _executionDirectory;

    public PaymentDeviceHelperSdk()
    {
      // Driver DLLs are looked up in this assembly's own folder, not the process working
      // directory, so they must be deployed beside the SDK.
      _executionDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
    }

    ///<param name="type">Given <paramref name="type"/> to be assignable from type specified by model, <see cref="IPaymentDeviceSdk"/>, will be returned.</param>
    /// <returns>Non-Interface type that can be assigned from type <paramref name="type"/>. If failed to load type, the method returns null.</returns>
    public Type GetTypeProvider(Type type, string model, ILoggerFactory loggerFactory)
    {
      ILogger log = loggerFactory?.CreateLogger(type);

      // The model name maps straight onto the file name, e.g. model "X" gives
      // "Syrator.Hardware.PaymentDevice.X.dll"; its case and spelling must match the deployed file.
      string loadFileName = "Syrator.Hardware.PaymentDevice." + model + ".dll";
      string loadFilePath = Path.Combine(_executionDirectory, loadFileName);

      log?.LogDebug("Dynamically Loaded Assembly Path: " + loadFilePath);

      if (File.Exists(loadFilePath))
      {
        try
        {
          if (log != null)
          {
            log.LogInformation("Located " + loadFileName + " at " + loadFilePath);
          }

          // Takes the first concrete type assignable to the requested type; if the DLL holds
          // several implementations, the one picked depends on the order GetTypes returns them.
          return Assembly.LoadFrom(loadFilePath).GetTypes()
            .FirstOrDefault(x => type.IsAssignableFrom(x) && !x.IsInterface);
        }
        catch (Exception ex)
        {
          if (log != null)
          {
            log.LogError(ex, "Error loading " + loadFileName);
          }
          // A load failure, including a type that cannot be loaded, returns null instead of
          // throwing, so callers must check for null.
          return null;
        }
      }

      if (log != null)
      {
        log.LogError("Unable to locate " + loadFilePath);
      }

      return null;
    }

    /// <returns>Object of type <see cref="IPaymentDeviceSdk"/> with passed in <paramref name="model"/>. If failed to create instance, method returns null.</returns>
    public IPaymentDeviceSdk CreatePaymentDevice(string model, IPrinterHelperSdk printerHelper, ILoggerFactory loggerFactory)
    {
      var logger = loggerFactory?.CreateLogger(nameof(PaymentDeviceHelperSdk));

      try
      {
        var loadedType = GetTypeProvider(typeof(IPaymentDeviceSdk), model, loggerFactory);
        if (loadedType != null)
        {
          // The driver must have a public constructor taking (IPrinterHelperSdk, ILoggerFactory)
          // in that order, or creation throws and null is returned.
          return (IPaymentDeviceSdk)Activator.CreateInstance(loadedType, new object[] { printerHelper, loggerFactory });
        }
      }
      catch (Exception ex)
      {
        logger?.LogError(ex, "Error creating instance of " + model);
      }

      // Reached both when no type was found and after a caught exception, so a failure can log
      // this message twice.
      logger?.LogError("Error creating instance of " + model);
      return null;
    }
  }
}
