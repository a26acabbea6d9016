using System;
using System.Collections.Generic;
using Pos.Connectivity;
using Pos.InStoreClientService.Message;
using Pos.InStoreClientServiceProxy;
using SkimCashEvent = Pos.State.Events.SkimCashEvent;
using Syrator.Foundation;
using Syrator.Foundation.Messages;
using Xunit;
using Define = Pos.InStoreClientService.Define;

namespace Enterprise.Tests.Client
{
    public class PosServiceProxyTests
    {
        /// <summary> The connection the proxy talks through: records what is sent. </summary>
        private class RecordingChannel : IChannel
        {
            public List<Tuple<Guid, ushort>> Requests { get; } = new List<Tuple<Guid, ushort>>();

            public List<Tuple<Guid, byte, bool>> Subscriptions { get; } = new List<Tuple<Guid, byte, bool>>();

            public Guid ClientInstanceId => Guid.Empty;

            public T InvokeRequest<T>(Guid serviceId, ushort requestId, IRequestData requestData, int timeout) where T : ISerialize, new()
            {
                Requests.Add(Tuple.Create(serviceId, requestId));
                return new T();
            }

            public void InvokeRequest(Guid serviceId, ushort requestId, IRequestData requestData, int timeout)
            {
                Requests.Add(Tuple.Create(serviceId, requestId));
            }

            public void RaiseEvent(byte eventId, EventTarget target, IEventData eventData)
            {
            }

            public void SubscribeAllEvents(Guid serviceId, bool add)
            {
            }

            public void SubscribeEvent(Guid serviceId, byte eventId, bool add)
            {
                Subscriptions.Add(Tuple.Create(serviceId, eventId, add));
            }

            public void Dispose()
            {
            }
        }

        [Fact]
        public void TerminalReachesThePosServiceAndGetsTheEventsItSubscribed()
        {
            var channel = new RecordingChannel();
            var proxy = new PosServiceProxy { Channel = channel };

            proxy.GetServerStatus();
            Assert.Equal(Tuple.Create(Define.ServiceId, (ushort)Request.GetServerStatus), Assert.Single(channel.Requests));

            ServerStatus received = null;
            SkimCashEvent skim = null;
            proxy.ServerStatusChanged += e => received = e.ServerStatus;
            proxy.CashSkimPerformed += e => skim = e;
            Assert.Equal(new[] { Tuple.Create(Define.ServiceId, (byte)108, true), Tuple.Create(Define.ServiceId, (byte)Event.SkimCash, true) }, channel.Subscriptions);

            var writer = BufferManager.AcquireWriter();
            writer.WriteObject(new ServerStatusChangedEvent(new ServerStatus { Online = true }));
            proxy.RaiseEvent(108, BufferManager.AcquireReader(writer.Buffer, writer.Length));
            Assert.True(received.Online);

            writer = BufferManager.AcquireWriter();
            writer.WriteObject(new SkimCashEvent());
            proxy.RaiseEvent((byte)Event.SkimCash, BufferManager.AcquireReader(writer.Buffer, writer.Length));
            Assert.NotNull(skim);
        }

        [Fact]
        public void EverySubscriberHearsTheConfirmationDisplayOverride()
        {
            var proxy = new PosServiceProxy { Channel = new RecordingChannel() };
            int heard = 0;
            proxy.OrderConfirmationDisplayOverriden += e => heard++;
            proxy.OrderConfirmationDisplayOverriden += e => heard++;

            var writer = BufferManager.AcquireWriter();
            writer.WriteObject(new Pos.State.Events.OverrideOrderConfirmationDisplayEvent());
            proxy.RaiseEvent((byte)Event.OrderConfirmationDisplayOverriden, BufferManager.AcquireReader(writer.Buffer, writer.Length));
            Assert.Equal(2, heard);
        }
    }
}
