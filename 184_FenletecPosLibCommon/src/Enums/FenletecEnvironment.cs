/*
 * SANDBOX is zero, the default value; Sandbox is another name for it.
 */
namespace Fenletec.PosLib.Common.Enums
{
    public enum FenletecEnvironment
    {
        SANDBOX = 0,
        PRODUCTION = 1,
        Sandbox = SANDBOX,
        Staging = 2
    }
}
