/*
 * Runs the tokenize, detokenize and delete-token operations through one guard. TokenizationExecute
 * refuses when group tokenization is None or stored credit cards are disabled. Otherwise it runs
 * the operation inside a wait action and turns each exception into a message and a false result.
 * The returned values are set only inside the operation, so a refused or failed call leaves them
 * at their starting values.
 */
using Syrator.Services;
using Syrator.Tokenization;
using Microsoft.Extensions.Logging;
using Pos.Groups;
using Pos.Windows.Common;
using Pos.Windows.Ordering.Resources;
using System;

namespace Pos.Windows.Ordering.Service;

public class TokenizationService : ITokenizationService
{
	private readonly ILogger<TokenizationService> _logger;

	public TokenizationService(ILogger<TokenizationService> logger)
	{
		_logger = logger ?? throw new ArgumentNullException("logger");
	}

	public bool DeleteToken(string token)
	{
		return TokenizationExecute(delegate(ITokenizeCreditCards i)
		{
			i.DeleteToken(token);
		});
	}

	public string Detokenize(string token)
	{
		// Stays null when the guard or the call fails; PaymentService treats null as an invalid
		// stored card.
		string cardNumber = null;
		TokenizationExecute(delegate(ITokenizeCreditCards i)
		{
			cardNumber = i.Detokenize(token);
		});
		return cardNumber;
	}

	public string Tokenize(string cardNumber)
	{
		// Stays empty when the guard or the call fails.
		string token = string.Empty;
		TokenizationExecute(delegate(ITokenizeCreditCards i)
		{
			token = i.Tokenize(cardNumber);
		});
		return token;
	}

	private bool TokenizationExecute(Action<ITokenizeCreditCards> action)
	{
		if (PosWindowsClient.ClientInterface.GroupSettings.Tokenization.Type == TokenizationType.None)
		{
			PosClientMessageBox.Show(UserMessages.TokenizationCommunicationError);
			return false;
		}
		// Stored cards must be enabled in the credit card option settings built from the current
		// client settings.
		if (!Syrator.Services.ServiceProvider.Instance.ResolveInstance<Syrator.Integration.Settings.IIntegrationSettingsFactory>(true).GetCreditCardOptionSettings<Payment.Common.CreditCardOptionsSettings>(PosWindowsClient.ClientInterface.Settings).EnableStoredCreditCards)
		{
			PosClientMessageBox.Show(UserMessages.StoredCreditCardsMustBeEnabled);
			return false;
		}
		try
		{
			// The operation runs on the client's tokenization instance while the wait message is
			// shown.
			WindowController.PerformWaitAction(UserMessages.ContactingTokenizationProvider, delegate
			{
				action(OrderingClient.Tokenization);
			});
		}
		catch (TokenizationException ex)
		{
			PosClientMessageBox.Show(UserMessages.TokenizationError + ex.Message);
			return false;
		}
		catch (TokenizationCommunicationException ex)
		{
			// Communication failures get a user message derived from the exception, which is
			// logged as an error.
			string message = UserMessage.GetForException(ex);
			_logger.LogError(ex, message);
			PosClientMessageBox.Show(message);
			return false;
		}
		catch (Exception exception)
		{
			// Any other exception is logged as critical and shown with a generic message.
			string message = UserMessages.TokenizationUnknownError;
			_logger.LogCritical(exception, message);
			PosClientMessageBox.Show(message);
			return false;
		}
		return true;
	}
}
