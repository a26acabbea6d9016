/*
 * A response contract that reports success or an error code with a message. The generic form adds
 * a typed value.
 */
using System;
using Pos.InStoreClientService.Message.Generic;

namespace Pos.InStoreClientService.Message.Interfaces
{
    public interface IResponse
    {
        Enum ErrorCode { get; }
        String ErrorMessage { get; }
        Boolean Success { get; }
        void AddError(Enum errorCode, String error);
    }

    /// <summary>
    /// T must have a parameterless constructor.
    /// </summary>
    public interface IResponse<T> : IResponse where T : new()
    {
        T Value { get; }
        void SetValue(T value);
    }
}
