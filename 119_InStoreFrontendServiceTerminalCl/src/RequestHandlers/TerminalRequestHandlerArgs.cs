/*
 * Handler arguments for terminal handlers that add a settable IMapper. It is declared with new, so
 * code using this type sees this Mapper.
 */
using InStoreFrontendService.Client.RequestHandlers;
using InStoreFrontendService.TerminalClient.Services;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
  public class TerminalRequestHandlerArgs<TRequest> : RequestHandlerArgs<TRequest>
  {
    public new IMapper Mapper { get; set; }
  }
}
