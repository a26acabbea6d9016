/*
 * Internal factory whose single method creates an IFingerprintService.
 */
using System.Diagnostics.CodeAnalysis;

namespace Pos.Register.Service
{
    internal interface IFingerprintServiceFactory
    {
        IFingerprintService CreateService();
    }
}
