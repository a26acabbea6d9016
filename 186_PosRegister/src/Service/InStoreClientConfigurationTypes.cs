/*
 * Bit flags naming configuration sections; for example AwsCredentials | Sqs = 2 + 16 = 18, and
 * None is 0.
 */
using System;

namespace Pos.Register.Service
{
    [Flags]
    public enum InStoreClientConfigurationTypes
    {
        None = 0,
        AwsClientProxy = 1,
        AwsCredentials = 2,
        AwsRegionEndpoint = 4,
        DataLake = 8,
        Sqs = 16,
    }
}
