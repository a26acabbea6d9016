/*
 * Marker result for handlers with no payload. The private constructor leaves Value as the only
 * instance.
 */
namespace InStoreFrontendService.Client.RequestHandlers
{
    public sealed class Void
    {
        public static Void Value { get; } = new Void();

        private Void()
        {
        }
    }
}
