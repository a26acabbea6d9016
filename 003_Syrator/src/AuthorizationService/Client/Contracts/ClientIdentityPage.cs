using System.Collections.Generic;

namespace Syrator.AuthorizationService.Client.Contracts
{
    /// <summary>
    /// One page of authorization records; a null PaginationToken marks the last page.
    /// </summary>
    public class ClientIdentityPage
    {
        public string PaginationToken { get; set; }

        public List<ClientIdentity> Records { get; set; }
    }
}
