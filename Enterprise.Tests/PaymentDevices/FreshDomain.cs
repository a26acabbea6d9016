using System;

namespace Enterprise.Tests.PaymentDevices
{
    /// <summary>
    /// Runs a test's body in an application domain of its own. Under Mono (no PresentationFramework),
    /// once any test has loaded a WPF window class, every type with a field of that class fails to load
    /// for the rest of the domain; 033's PaymentDeviceFactory (Assembly.GetTypes) then finds no driver in
    /// a plug-in that holds one (BraraVo's device client holds a message box).
    /// </summary>
    internal static class FreshDomain
    {
        [Serializable]
        private class Call
        {
            public CrossAppDomainDelegate Body;

            // xUnit's assertion exceptions cannot cross domains: their text does.
            public void Run()
            {
                try { Body(); }
                catch (Exception exception) { throw new Exception(exception.ToString()); }
            }
        }

        /// <param name="configurationFile">The settings file (App.config) of the program whose start the body runs.</param>
        public static void Run(CrossAppDomainDelegate body, string configurationFile = null)
        {
            var setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ConfigurationFile = configurationFile ?? setup.ConfigurationFile;
            var domain = AppDomain.CreateDomain(body.Method.Name, null, setup);
            try { domain.DoCallBack(new Call { Body = body }.Run); }
            finally { AppDomain.Unload(domain); }
        }
    }
}
