using System;
using System.Linq;
using Pos.Global.Settings;
using Pos.PrepaidItems;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Tasks;
using Pos.Windows;
using Pos.Windows.Ordering;
namespace Pos.Windows.Ordering
{
  /// <summary>
  /// Provides helper functions for dealing with prepaid items.
  /// </summary>
  public static class OrderingPrepaidItemHelper
  {
    /// <summary>
    /// Gets a value indicating whether or not the fake InComm gift card processor should be used.
    /// </summary>
    private static readonly bool _useFake;

    /// <summary>
    /// Gets the client interface.
    /// </summary>
    private static IClientInterface ClientInterface
    {
      get
      {
        return PosWindowsClient.ClientInterface;
      }
    }

    /// <summary>
    /// Gets the settings.
    /// </summary>
    private static ILocationSettings Settings
    {
      get
      {
        return PosWindowsClient.ClientInterface;
      }
    }

    private static IPrepaidItemProcessor CreateInCommPrepaidItemProcessor()
    {
      // The fake processor needs no endpoint or credentials, so the validation below is skipped.
      if (_useFake)
      {
        return PrepaidItemProcessorFactory.CreateInCommPrepaidItemProcessorFake(Settings);
      }
      else
      {
        GlobalSettings globalSettings = ClientInterface.GetGlobalSettings(0);
        InCommPrepaidItemOptions inCommOptions = Settings.Options.PrepaidItem.ProcessorOptions as InCommPrepaidItemOptions;

        // Any missing global endpoint or location credential disables the processor instead of
        // building one that cannot authenticate.
        if (globalSettings == null || inCommOptions == null
          || string.IsNullOrEmpty(globalSettings.PrepaidItemProcessors.InComm.EndPointUrl)
          || string.IsNullOrEmpty(inCommOptions.AccessId)
          || string.IsNullOrEmpty(inCommOptions.PrivateAccessKey)
          || string.IsNullOrEmpty(inCommOptions.RetailerName))
        {
          // Null means no prepaid processor, which is the same outcome as a non-InComm
          // configuration.
          return null;
        }

        return PrepaidItemProcessorFactory.CreateInCommPrepaidItemProcessor(
          globalSettings.PrepaidItemProcessors.InComm.EndPointUrl,
          Settings,
          ClientInterface.CurrentTerminalId);
      }
    }

    /// <summary>
    /// Creates the prepaid item processor based on terminal configuration.
    /// </summary>
    /// <returns>The prepaid item processor.</returns>
    public static IPrepaidItemProcessor CreatePrepaidItemProcessor()
    {
      // Only InComm is supported; every other value yields no processor.
      switch (Settings.Options.PrepaidItem.Processor)
      {
        case PrepaidItemProcessor.InComm:
          return CreateInCommPrepaidItemProcessor();
        default:
          return null;
      }
    }

    /// <summary>
    /// Gets a value indicating whether or not the order item is a prepaid item.
    /// </summary>
    /// <param name="orderItem">The order item to check.</param>
    /// <returns>True if the order item is a prepaid item; otherwise false.</returns>
    public static bool IsPrepaidItem(this OrderItem orderItem)
    {
      return PrepaidItemHelper.IsPrepaidItem(orderItem, Settings);
    }

    /// <summary>
    /// Called when the Deactivate Prepaid Item Task fails.
    /// </summary>
    /// <param name="task">The task.</param>
    public static void OnDeactivatePrepaidItemsTaskFailed(DeactivatePrepaidItemsTask task)
    {
      // Only valid for a failed task; calling it after success is a programming error.
      Pos.Utilities.Guard.ArgumentNotNull(task, nameof(task));

      if (task.Success)
      {
        throw new InvalidOperationException();
      }

      ////The task must report failure in this method so the eGift details page doesn't move on.
      DeactivatePrepaidItemsTask.DeactivatePrepaidItemResult[] failedResults = task.Results.Where(i => !i.Success).ToArray();
      // A single failure can show the processor-specific reason. Several failures get a generic
      // plural message, because the reasons may differ.
      if (failedResults.Length == 1)
      {
        string errorMessage = PrepaidItemHelper.GetUserErrorMessage(Settings.Options.PrepaidItem.Processor, failedResults.Single().Result);
        // Appends the processor detail only when one exists, so the message never ends with a
        // stray space.
        if (!string.IsNullOrEmpty(errorMessage))
        {
          PosClientMessageBox.Show(UserMessages.UnableToDeactivatePrepaidItem + " " + errorMessage);
        }
        else
        {
          PosClientMessageBox.Show(UserMessages.UnableToDeactivatePrepaidItem);
        }
      }
      else
      {
        PosClientMessageBox.Show(UserMessages.UnableToDeactivatePrepaidItems);
      }
    }
  }
}
