/*
 * Converts one queue's settings to and from a connection string. FromString parses the string with
 * MessageQueueConnectionStringBuilder into address, name and AWS settings. ToString and
 * ToDisplayString rebuild a builder from those settings and render it in normal or display form.
 */
using System;

using Syrator.Messaging.Sqs.Aws;

namespace Syrator.Messaging.Sqs.Client
{
	public class MessageQueueConfiguration
	{
		public AwsMessagingConfiguration? MessagingConfiguration { get; set; }
		public string? MessageQueueAddress { get; set; }
		public string? MessageQueueName { get; set; }

		public static MessageQueueConfiguration FromString(string connectionString)
		{
			// Only null or empty input is rejected here; a whitespace-only string goes on to the
			// parser.
			if (string.IsNullOrEmpty(connectionString))
			{
				throw new ArgumentException("A valid connection string must be specified.", nameof(connectionString));
			}

			if (!MessageQueueConnectionStringBuilder.TryParse(connectionString, out MessageQueueConnectionStringBuilder sqlConnectionStringBuilder))
			{
				throw new ArgumentException("Unable to parse connection string.");
			}

			return new MessageQueueConfiguration
			{
				MessageQueueAddress = sqlConnectionStringBuilder.Address,
				MessagingConfiguration = sqlConnectionStringBuilder.ToAwsMessagingConfiguration(),
				MessageQueueName = sqlConnectionStringBuilder.Name
			};
		}

		public string? ToDisplayString()
		{
			return ToStringInternal(true);
		}

		public override string? ToString()
		{
			return ToStringInternal(false);
		}

		private string? ToStringInternal(bool forDisplay)
		{
			// Yields null without AWS settings, or when name and address are both blank; either
			// one alone is enough.
			if (MessagingConfiguration == null || (string.IsNullOrWhiteSpace(MessageQueueName) && string.IsNullOrWhiteSpace(MessageQueueAddress)))
			{
				return null;
			}

			// The builder starts from the AWS settings, then address and name are laid over them.
			var connectionStringBuilder = MessagingConfiguration.ToMessageQueueConnectionStringBuilder();
			connectionStringBuilder.Address = MessageQueueAddress;
			connectionStringBuilder.Name = MessageQueueName;

			return forDisplay
				? connectionStringBuilder.ToDisplayString()
				: connectionStringBuilder.ToString();
		}
	}
}
