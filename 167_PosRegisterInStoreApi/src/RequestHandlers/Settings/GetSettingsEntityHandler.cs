/*
 * Answers a settings GET by reading the location settings from IRegisterApiInterface and returning
 * one entity type. Only SettingsEntity.Item is supported: the values of settings.Items are copied
 * into a list inside a SettingsResponse. The response status is set to Ok before the entity is
 * checked.
 */
using System.Threading;
using InStore.CommunicationHub.Common.InstoreAPI;

namespace Pos.Register.InStoreApi.RequestHandlers.Settings;

public class GetSettingsEntityHandler : BaseApiRequestHandler<GetSettingsEntityPayload>
{
    private readonly IRegisterApiInterface _registerApiInterface;
    
    public GetSettingsEntityHandler(IRegisterApiInterface registerApiInterface)
    {
        _registerApiInterface = registerApiInterface ?? throw new ArgumentNullException(nameof(registerApiInterface));
    }

    public override async Task<ApiResponse> Handle(ApiRequest<GetSettingsEntityPayload> request, CancellationToken cancellationToken)
    {
        var result = new ApiResponse(request.Payload.RequestId, StatusCode.Ok);
        
        var settings = _registerApiInterface.GetSettings();
        if(request.Payload.Entity == SettingsEntity.Item)
        {
            var settingsResponse = new SettingsResponse<List<Pos.Item>>
            {
                Entity = settings.Items.Values.ToList(),
            };

            result.Data = settingsResponse;
        }
        else
        {
            // Unlike AddOrderHandler, this error is not turned into an ApiResponse; the exception
            // propagates through MediatR to the dispatcher's caller.
            throw new ArgumentException("Invalid entity type");
        }

        return await Task.FromResult(result);
    }
}
