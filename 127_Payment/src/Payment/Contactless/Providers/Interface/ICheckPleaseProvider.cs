namespace Payment.Contactless.Providers.Interface
{
    /// <summary>
    /// The CheckPlease contactless provider.
    /// </summary>
    public interface ICheckPleaseProvider : IContactlessProvider
    {
    }
}
