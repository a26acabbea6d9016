/*
 * Allows a hub method call only when it carries a matching client token. The first argument of
 * type HubMethodParameterBase must hold a token and a Base64 salt. The token must equal the Base64
 * of Encryptor.Hash over the connection id joined with HubConfigurationValues.LocationId, hashed
 * with that salt. Calls with no such argument, or with a null token or salt, are refused.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using Pos;
using System;
using System.Collections.Generic;

namespace InStore.SignalR
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public class AuthorizeInStoreHubClientAttribute : AuthorizeAttribute
    {
        public override bool AuthorizeHubMethodInvocation(IHubIncomingInvokerContext hubIncomingInvokerContext, bool appliesToMethod)
        {
            HubMethodParameterBase parameter = null;

            // Only the first matching argument is checked, and any later ones are ignored.
            foreach (var arg in (IList<object>)hubIncomingInvokerContext.Args)
            {
                if (arg is HubMethodParameterBase p)
                {
                    parameter = p;
                    break;
                }
            }

            if (parameter != null)
            {
                string givenToken = parameter.InStoreHubClientToken;
                string givenSalt = parameter.InStoreHubClientSalt;

                if (givenToken == null || givenSalt == null)
                {
                    return false;
                }

                // A salt that is not valid Base64 makes FromBase64String throw, so such a call
                // fails by exception rather than by returning false.
                byte[] salt = Convert.FromBase64String(parameter.InStoreHubClientSalt);
                string newToken = Convert.ToBase64String(Encryptor.Hash(hubIncomingInvokerContext.Hub.Context.ConnectionId + HubConfigurationValues.LocationId, salt));

                if (newToken == givenToken)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
