/*
 * Checks incoming interprocess messages and service details before they are acted on, returning
 * false and logging the reason instead of throwing. Each method tests its rules in a fixed order
 * and stops at the first failure, so one call logs at most one problem. Terminal messages must
 * name either the register or the kitchen process. Status messages also need their log folder to
 * exist on disk, checked through the injected file system.
 */
using System;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.Models;
using Microsoft.Extensions.Logging;
using Pos.InterprocessCommunication.Messages;

namespace Syrator.Maintenance.WindowsService.Validators
{
	/// <summary>
	///     <see cref="IMessageValidator" />
	/// </summary>
	public class MessageValidator : IMessageValidator
	{
		private readonly ILogger _logger;
		private IFileSystem _fileSystem;

		/// <summary>
		///     Default constructor
		/// </summary>
		/// <param name="logger">Type <see cref="ILogger{T}" /> Instance of logger</param>
		/// <param name="fileSystem">Type <see cref="IFileSystem" /> Instance of File System</param>
		public MessageValidator(ILogger<MessageValidator> logger, IFileSystem fileSystem)
		{
			_logger = logger;
			_fileSystem = fileSystem;
		}

		public bool IsValidInterprocessMessage(InterprocessMessage message)
		{
			return true;
		}


		/// <summary>
		///     <see cref="IMessageValidator.IsValidServiceDetails" />
		/// </summary>
		public bool IsValidServiceDetails(ServiceDetails serviceCredentials)
		{
			if (serviceCredentials == null)
			{
				const string message = "TerminalStatusMessage is NULL, must contain data to be valid";
				_logger.LogError(message);
				return false;
			}

			// The ?. turns a null Uri into null, so a missing URL and a blank or whitespace one
			// both fail. Only UpgradeServiceUrl and IsfsUrl are checked.
			if (string.IsNullOrWhiteSpace(serviceCredentials.UpgradeServiceUrl?.OriginalString))
			{
				const string message = "UpgradeServiceUrl has an empty value";
				_logger.LogWarning(message);
				return false;
			}

			if (string.IsNullOrWhiteSpace(serviceCredentials.IsfsUrl?.OriginalString))
			{
				const string message = "IsfsUrl has an empty value";

				_logger.LogWarning(message);
				return false;
			}

			return true;
		}

		/// <summary>
		///     <see cref="IMessageValidator.IsValidTerminalConnectionMessage" />
		/// </summary>
		public bool IsValidTerminalConnectionMessage(TerminalConnectionMessage message)
		{
			if (message is null)
			{
				const string noData = "Message contains no data";
				_logger.LogError(noData);
				return false;
			}

			// Only the address is checked here, and an address made of whitespace counts as empty.
			if (string.IsNullOrWhiteSpace(message.Address))
			{
				const string noData = "Address cannot be null or empty";
				_logger.LogError(noData);
				return false;
			}

			return true;
		}
		/// <summary>
		///     <see cref="IMessageValidator.IsValidTerminalInstallMessage" />
		/// </summary>
		public bool IsValidTerminalInstallMessage(TerminalInstallMessage message)
		{
			if (message is null)
			{
				const string messageText = "TerminalInstallMessage is NULL, must contain data to be valid";
				_logger.LogError(messageText);
				return false;
			}

			if (string.IsNullOrWhiteSpace(message.VersionToInstall))
			{
				const string messageText = "VersionToInstall is EMPTY, must have a valid version to install";
				_logger.LogError(messageText);
				return false;
			}

			// The description must equal one of the two process names exactly, because string ==
			// is an ordinal, case-sensitive comparison.
			if (message.TerminalDescription == TerminalConstants.RegisterProcessName || message.TerminalDescription == TerminalConstants.KitchenProcessName)
			{
				return true;
			}

			// Produces text like "TerminalDescription has an invalid value of X. MUST be either
			// <register name> OR <kitchen name>".
			var messageTextFormat = $"TerminalDescription has an invalid value of {message.TerminalDescription}. MUST be either {TerminalConstants.RegisterProcessName}";
			var messageForTextKitchenProcessName = $"{messageTextFormat} OR {TerminalConstants.KitchenProcessName}";

			_logger.LogError(messageForTextKitchenProcessName);
			return false;
		}

		/// <summary>
		///     <see cref="IMessageValidator.IsValidTerminalStatusMessage" />
		/// </summary>
		public bool IsValidTerminalStatusMessage(TerminalStatusMessage message)
		{
			if (message is null)
			{
				const string messageText = "TerminalStatusMessage is NULL, must contain data to be valid";

				_logger.LogError(messageText);
				return false;
			}

			// Guid.Empty counts as an unset location and is rejected.
			if (message.LocationId == Guid.Empty)
			{
				const string messageText = "LocationId value is NOT VALID";
				_logger.LogError(messageText);
				return false;
			}

			if (message.TerminalDescription != TerminalConstants.RegisterProcessName && message.TerminalDescription != TerminalConstants.KitchenProcessName)
			{
				var messageTextFormat = $"TerminalDescription has an invalid value of {message.TerminalDescription}. MUST be either {TerminalConstants.RegisterProcessName}";
				var messageText = $"{messageTextFormat} OR {TerminalConstants.KitchenProcessName}";
				_logger.LogError(messageText);
				return false;
			}

			// Only positive terminal numbers pass, so zero and negative values are rejected.
			if (message.TerminalNumber <= 0)
			{
				_logger.LogError($"TerminalNumber has an invalid value of {message.TerminalNumber}. MUST MATCH the terminals configuration");
				return false;
			}

			if (string.IsNullOrWhiteSpace(message.Version))
			{
				const string messageText = "Version value is NOT VALID";
				_logger.LogError(messageText);
				return false;
			}

			// The short-circuit keeps a blank path away from the file system. The directory check
			// reads the disk at validation time, so a folder created afterwards still fails this
			// call.
			if (string.IsNullOrWhiteSpace(message.TerminalLogFileFolder) || !_fileSystem.DoesDirectoryExist(message.TerminalLogFileFolder))
			{
				const string messageText = "TerminalLogFileFolder value is NOT VALID";
				_logger.LogError(messageText);
				return false;
			}

			return true;
		}
	}
}
