/*
 * Validates queue names before use. Each name must be non-blank and must not end in ".fifo", and a
 * group of names can be checked against a shared prefix and reduced to a set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.Messaging.Sqs
{
    public static class MessagingValidator
    {
        public static void ValidateMessageQueueName(string queueName, string argumentName)
        {
            if (string.IsNullOrWhiteSpace(queueName))
            {
                throw new ArgumentException("A valid name must be specified.", argumentName);
            }

            if (queueName.EndsWith(".fifo"))
            {
                throw new ArgumentException("Queue name cannot end with .fifo.", argumentName);
            }
        }

        public static HashSet<string> GetValidQueueNames(IEnumerable<string> names, string prefix)
        {
            if (names == null || !names.Any())
            {
                throw new ArgumentException("One or more names must be specified.", nameof(names));
            }

            foreach (string name in names)
            {
                ValidateMessageQueueName(name, nameof(names));
            }

            // A null prefix skips the prefix checks entirely, but a non-null blank prefix is
            // rejected.
            if (prefix is object)
            {
                if (string.IsNullOrWhiteSpace(prefix))
                {
                    throw new ArgumentException("Invalid prefix (whitespace).", nameof(prefix));
                }
            }

            // Duplicates collapse here. For example, prefix "orders-" with names "orders-in" and
            // "orders-in" yields one entry, while "billing" fails the prefix check below.
            HashSet<string> queueNames = new HashSet<string>(names);

            if (prefix is object)
            {
                foreach (string queueName in queueNames)
                {
                    if (!queueName.StartsWith(prefix))
                    {
                        throw new ArgumentException("Name/prefix mismatch (" + queueName + ").");
                    }
                }
            }

            return queueNames;
        }
    }
}
