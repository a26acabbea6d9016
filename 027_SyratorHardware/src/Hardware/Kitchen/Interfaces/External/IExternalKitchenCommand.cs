namespace Hardware.Kitchen.Interfaces.External
{
    /// <summary>
    /// A command queued for the external kitchen; the command processor runs it by its type.
    /// </summary>
    public interface IExternalKitchenCommand
    {

    }
}
