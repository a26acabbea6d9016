/*
 * One upload attempt; the result is true when the upload succeeded.
 */
using System.Threading.Tasks;

namespace Syrator.InStore.Logging.FileUploader.UploadTask
{
    public interface IUploadTask
    {
        Task<bool> ExecuteAsync();
    }
}
