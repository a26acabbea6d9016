using System.Diagnostics.CodeAnalysis;
using Pos.Register.Interfaces.Service;

namespace Pos.Register.Service
{
    /// <summary>
    /// Creates the fingerprint service used by this register.
    /// </summary>
    internal interface IFingerprintServiceFactory
    {
        IFingerprintService CreateService();
    }
}
