/*
 * Results of a remote call that record whether the connection failed. The generic form also
 * carries a value, and the plain form carries only the failure flag.
 */
namespace Pos.Windows.Connectivity
{
    public class RemoteResult<T>
    {
        public bool ConnectionFailed { get; }
        public T Result { get; }

        public RemoteResult(bool connectionFailed, T result)
        {
            this.Result = result;
            this.ConnectionFailed = connectionFailed;
        }
    }

    public class RemoteResult
    {
        public bool ConnectionFailed { get; }

        public RemoteResult(bool connectionFailed)
        {
            this.ConnectionFailed = connectionFailed;
        }
    }
}
