/*
 * Holds the status-bar values shared by IDisplayStatusBarModel and IViewStatusBarModel, since both
 * extend this interface.
 */
namespace Pos.Kitchen.Interfaces.Models;

public interface IStatusBarModel
{
    string AverageBumpTimeText { get; }
    bool IsLoadBalancingEnabled { get; }
    string LoadBalancingOverrideName { get; }
    bool ShowAverageBumpTime { get; }
}
