/*
 * Checks that the internal payment-device factory, given the model name WelvaVio, loads that
 * driver and builds it with the provider its settings choose. The settings proxy builds the
 * settings object by reflection from whatever type GetPaymentDeviceSettings returns, so the test
 * names no settings type. The device is then asked for a sale before discovery has run, which it
 * must refuse.
 */
using System;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using Pos.Settings;
using Pos.Windows;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration.Settings;
using Syrator.Services;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    [Collection("Run apart")] // the terminal's settings are the process-wide service provider's, which the Elavon test sets too
    public class WelvaVioDriverTests
    {
        /// <summary>
        /// When the delegate gives null for a value-type return, this answers with that type's
        /// default instead, since a proxy cannot return null for a value type; void members keep
        /// null.
        /// </summary>
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation)
            {
                var type = invocation.Method.ReturnType;
                invocation.ReturnValue = _answer(invocation) ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
            }
        }

        [Fact]
        public void FactoryLoadsWelvaVioFromItsFolderWithTheProviderItsSettingsSelect()
        {
            // The terminal's settings select the DCDirect provider (1) and name the device to discover.
            var proxies = new ProxyGenerator();
            var settings = proxies.CreateInterfaceProxyWithoutTarget<IIntegrationSettingsFactory>(new Answer(i =>
            {
                if (i.Method.Name != "GetPaymentDeviceSettings")
                    return null;
                // Creates an instance of the method's declared return type, then sets providerType
                // by converting the number 1 to that property's enum type.
                var type = i.Method.ReturnType;
                var value = Activator.CreateInstance(type);
                type.GetProperty("providerType").SetValue(value, Enum.ToObject(type.GetProperty("providerType").PropertyType, 1));
                // The null-conditional skips TerminalId if the type has no such property.
                type.GetProperty("TerminalId")?.SetValue(value, "WV-100");
                return value;
            }));
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(settings, AlreadyRegisteredBehaviors.OverwriteIfExists);
            // IgnoreIfExists keeps any client interface or location settings an earlier test
            // registered, while the settings factory above is always overwritten so that this
            // test's provider choice is the one in force.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(proxies.CreateInterfaceProxyWithoutTarget<IClientInterface>(new Answer(i => null)), AlreadyRegisteredBehaviors.IgnoreIfExists);
            Syrator.Services.ServiceProvider.Instance.RegisterInstance(proxies.CreateInterfaceProxyWithoutTarget<ILocationSettings>(new Answer(i => null)), AlreadyRegisteredBehaviors.IgnoreIfExists);

            // The program's loader (033, internal) finds the driver in PaymentDevice\WelvaVio.
            var device = (IPaymentDevice)typeof(IPaymentDevice).Assembly.GetType("Syrator.Hardware.PaymentDevice.Core.PaymentDeviceFactory")
                .GetMethod("CreatePaymentDevice").Invoke(null, new object[] { "WelvaVio", NullLoggerFactory.Instance, null });

            // device?. turns a null device into a failed name comparison rather than a
            // NullReferenceException.
            Assert.Equal("Syrator.Hardware.PaymentDevice.WelvaVio.BraraVoPaymentDevice", device?.GetType().FullName);
            Assert.Equal("DCDirectPaymentProvider", device.Manager.GetType().Name);
            // Until discovery has found the device on the network, a sale is refused without a call.
            var sale = (PaymentDeviceSaleResult)device.GetType().GetMethod("Sale", new[] { typeof(PaymentDeviceSaleRequest) })
                .Invoke(device, new object[] { new PaymentDeviceSaleRequest(device, 12.5m, new Syrator.NameValuePairs()) });
            // Sale is found by reflection on the concrete type, picking the overload that takes
            // exactly a PaymentDeviceSaleRequest, and the refusal comes back as the Failure result
            // code rather than as an exception.
            Assert.Equal(PaymentDeviceResultCode.Failure, sale.ResultCode);
        }
    }
}
