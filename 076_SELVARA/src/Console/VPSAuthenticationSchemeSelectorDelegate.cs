/*
 * Callback signature that returns the AuthenticationSchemes to apply for a given
 * VPSHttpListenerReq.
 */
using System; 
using System.Net; 

namespace SELVARA.Console
{
    public delegate AuthenticationSchemes VPSAuthenticationSchemeSelector(VPSHttpListenerReq httpRequest); 
}
