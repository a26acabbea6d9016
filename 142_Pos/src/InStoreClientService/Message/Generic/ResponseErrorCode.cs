/*
 * Byte error codes whose Description texts give readable messages. ResourceNotFound's text has a
 * {0} placeholder for the missing resource.
 */
using System.ComponentModel;

namespace Pos.InStoreClientService.Message.Generic
{
    public enum ResponseErrorCode : byte
    {
        [Description("Unrecognized error")]
        UnrecognizedError = 0,
        [Description("Internal server error")]
        InternalServerError = 1,
        [Description("{0} not found")]
        ResourceNotFound = 2,
        [Description("Bad request")]
        BadRequest = 3,
        [Description("Conflict")]
        Conflict = 4
    }
}
