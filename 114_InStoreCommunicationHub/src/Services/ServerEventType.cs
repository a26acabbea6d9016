/*
 * Event kinds clients subscribe to; the notifications route parses them by name, ignoring case.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;

namespace InStore.CommunicationHub.Services;

public enum ServerEventType
{
    LastModifiedTime,
    StartCustomerSession,
}
