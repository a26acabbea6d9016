/*
 * Declares an asynchronous send of a request object, tagged with an origin and a correlation id.
 */
using ChangesetService.Contracts.ChangesetPackage;
using System.Threading.Tasks;

namespace ChangesetService.Common
{
    public interface IPackageMessenger
    {
        Task<bool> Send(object request, RequestOrigins requestOrigin, string correlationId);
    }
}
