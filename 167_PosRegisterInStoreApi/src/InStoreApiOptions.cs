/*
 * One switch that gates the Windows service start and stop calls.
 */
namespace Pos.Register.InStoreApi;

internal class InStoreApiOptions
{
    public bool DisableApiServiceMonitoring { get; set; }
}
