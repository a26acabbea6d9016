/*
 * Tests that PIN verification finds the one live employee a PIN belongs to and reports why it
 * fails otherwise. It also checks that reverification passes only for the expected employee.
 * Employees are built with salted PIN hashes. A Castle proxy answers the location settings'
 * Employees getter; the model's other dependencies are proxies that return null for every call.
 */
using System;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.InStoreClientService.Data;
using Pos.Register.Data.DataAccess;
using Pos.Settings;
using Pos.Windows;
using Pos.Windows.Ordering;
using Pos.Windows.Ordering.Model;
using Syrator.FeatureFlags.Abstractions;
using Xunit;
using Employee = Pos.Employee;
using Employees = Pos.Employees;
using ILocationSettings = Pos.Settings.ILocationSettings;

namespace Enterprise.Tests.Ordering
{
    /// <summary>The ordering layer's (182) employee verification: a PIN checked against the location's staff.</summary>
    public class EmployeeVerificationTests
    {
        private class Answer : IInterceptor
        {
            private readonly Func<IInvocation, object> _answer;
            public Answer(Func<IInvocation, object> answer) { _answer = answer; }
            /// <summary>
            /// Returns whatever the function gives, null included.
            /// </summary>
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = _answer(invocation);
        }

        /// <summary>
        /// Each employee gets a salt of its own, so two employees with the same PIN have different
        /// stored hashes.
        /// </summary>
        private static Employee Staff(int id, string pin, bool terminated = false, bool deleted = false)
        {
            var salt = Encryptor.GenerateSalt();
            return new Employee { Id = id, PinSalt = salt, Pin = Encryptor.Hash(pin, salt), Terminated = terminated, IsDeleted = deleted };
        }

        [Fact]
        public void APinVerifiesOnlyTheOneLiveEmployeeItBelongsTo()
        {
            var staff = new Employees();
            // Employees 2 and 3 share a PIN, 4 is terminated and 5 deleted; only 1 has a PIN of
            // its own and is live.
            foreach (var employee in new[] { Staff(1, "1234"), Staff(2, "5555"), Staff(3, "5555"), Staff(4, "7777", terminated: true), Staff(5, "8888", deleted: true) })
                staff.Add(employee.Id, employee);
            var proxies = new ProxyGenerator();
            var settings = proxies.CreateInterfaceProxyWithoutTarget<ILocationSettings>(new Answer(i => i.Method.Name == "get_Employees" ? staff : null));
            var client = proxies.CreateInterfaceProxyWithoutTarget<IClientInterface>(new Answer(i => i.Method.Name == "get_Settings" ? settings : null));
            var model = new EmployeeVerificationModel(NullLogger<IEmployeeVerification>.Instance, client,
                proxies.CreateInterfaceProxyWithoutTarget<IOrderingClient>(new Answer(i => null)),
                proxies.CreateInterfaceProxyWithoutTarget<IIsfsOutboxRepository>(new Answer(i => null)),
                proxies.CreateInterfaceProxyWithoutTarget<IFeatureFlagValueService>(new Answer(i => null)));

            var verified = model.ValidateEmployeeByPin("1234");
            Assert.Equal(LoginStatus.Success, verified.LoginStatus);
            Assert.Equal(1, verified.Employee.Id);
            // The returned credentials decrypt back to the PIN that was entered.
            Assert.Equal("1234", Encryptor.Decrypt(verified.Credentials));

            var shared = model.ValidateEmployeeByPin("5555");
            // A PIN matching two employees verifies neither, and the result carries no employee
            // and no credentials.
            Assert.Equal(LoginStatus.DuplicatedCredentials, shared.LoginStatus);
            Assert.Null(shared.Employee);
            Assert.Null(shared.Credentials);
            Assert.Equal(LoginStatus.Terminated, model.ValidateEmployeeByPin("7777").LoginStatus);
            // The deleted employee's PIN fails as if unknown, while the terminated one's is
            // reported as terminated.
            Assert.Equal(LoginStatus.Failed, model.ValidateEmployeeByPin("8888").LoginStatus);

            // The manager who must confirm is the one verified, or the reverification fails.
            Assert.Equal(LoginStatus.ReverificationFailed, model.ReverifyEmployee(model.ValidateEmployeeByPin("1234"), 2).LoginStatus);
            Assert.Equal(LoginStatus.ReverificationSuccess, model.ReverifyEmployee(model.ValidateEmployeeByPin("1234"), 1).LoginStatus);
        }
    }
}
