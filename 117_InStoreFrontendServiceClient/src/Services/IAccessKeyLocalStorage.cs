/*
 * Contract for saving and loading the access key for one location.
 */
using System;

namespace InStoreFrontendService.Client.Services
{
    public interface IAccessKeyLocalStorage
    {
        Guid LocationId { get; }

        void SaveAccessKey(byte[] accessKey);

        byte[] GetAccessKey();
    }
}
