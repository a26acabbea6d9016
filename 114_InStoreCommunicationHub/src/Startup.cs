/*
 * Sets up the web host. ConfigureServices registers health checks, Swagger with a bearer-token
 * scheme, controllers, JWT bearer authentication, a CORS policy, an MQTT broker on TCP port 1883
 * and over WebSockets, and validated JWT and MQTT options. Configure builds the request pipeline
 * and wires the broker's lifecycle events to the singleton MqttController. The host can inject
 * that controller into Configure because ConfigureServices registers it.
 */
#region Usings

using InStore.CommunicationHub.Middleware;
using InStore.CommunicationHub.Models;
using InStore.CommunicationHub.MQTT;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.Tokens;
using MQTTnet.AspNetCore;
using System.Reflection;
using System.Text;

#endregion

namespace InStore.CommunicationHub;

public class Startup
{
    #region Public Constructors

    public Startup(IConfiguration configuration)
    {
        Configuration = configuration;
    }

    #endregion

    #region Public Properties

    public IConfiguration Configuration { get; }

    #endregion

    #region Public Methods

    public void ConfigureServices(IServiceCollection services)
    {
        // A single instance receives every broker event wired up in Configure, so any state it
        // keeps is shared across all MQTT clients.
        services.AddSingleton<MqttController>();
        services.AddSingleton<IPrimaryRegisterMonitor, PrimaryRegisterMonitor>();
        // Health check features
        services.AddHealthChecks();

        // Adds services necessary for API endpoints
        // https://stackoverflow.com/questions/66320040/how-to-solve-warning-for-swashbuckle-aspnetcore-that-it-doesnt-know-where-to-loo
        services.AddEndpointsApiExplorer();

        // Register Swagger services
        services.AddSwaggerGen(setupAction =>
        {
            // Add XML comments
            var xmlFile = $"{Assembly.GetExecutingAssembly().GetName().Name}.xml";
            // Points Swagger at the XML documentation file named after the executing assembly,
            // looked up in the application's base directory.
            var xmlPath = Path.Combine(AppContext.BaseDirectory, xmlFile);

            // Include XML comments
            setupAction.IncludeXmlComments(xmlPath);

            // Add a Swagger document
            setupAction.SwaggerDoc("v1", new Microsoft.OpenApi.Models.OpenApiInfo
            {
                Title = "In-Store API",
                Description = "Swagger documentation for the In-Store API",
                Version = "v1"
            });

            // Add a security definition
            setupAction.AddSecurityDefinition("InStoreApiBearerAuth", new Microsoft.OpenApi.Models.OpenApiSecurityScheme()
            {
                Type = Microsoft.OpenApi.Models.SecuritySchemeType.Http,
                Scheme = "Bearer",
                Description = "Input a valid token to access this API"
            });

            // Adds the custom header filter to each operation in the generated document.
            setupAction.OperationFilter<AddHeaderOperationFilter>();

            // Applies the bearer scheme to every operation by referencing the definition above
            // through its id; the empty list means no scopes are required.
            setupAction.AddSecurityRequirement(new Microsoft.OpenApi.Models.OpenApiSecurityRequirement
            {
                {
                    new Microsoft.OpenApi.Models.OpenApiSecurityScheme
                    {
                        Reference = new Microsoft.OpenApi.Models.OpenApiReference
                        {
                            Type = Microsoft.OpenApi.Models.ReferenceType.SecurityScheme,
                            Id = "InStoreApiBearerAuth"
                        }
                    },
                    new List<string>()
                }
            });

            // Add the request body example filter
             setupAction.OperationFilter<AddRequestBodyExamplesFilter>();
        });

        services.AddControllers();

        // Add JWT Authentication
        services.AddAuthentication("Bearer")
            .AddJwtBearer(options =>
            {
                // A token passes only when its issuer, audience, lifetime and signature all check
                // out. The signing key is the UTF-8 bytes of the configured secret, so tokens must
                // be signed with that same symmetric key. Configuration keys are case-insensitive,
                // so these values come from the section that is also bound to JwtOptions below.
                options.TokenValidationParameters = new TokenValidationParameters
                {
                    ValidateIssuer = true,
                    ValidateAudience = true,
                    ValidateLifetime = true,
                    ValidateIssuerSigningKey = true,
                    ValidIssuer = Configuration["JWTOptions:Issuer"],
                    ValidAudience = Configuration["JWTOptions:Audience"],
                    IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(Configuration["JWTOptions:SecretKey"]))
                };
            });

        //Start of Mqtt Server
        services.AddCors(options =>
        {
            options.AddPolicy("LocalCorsPolicy", builder =>
            {
                builder.WithOrigins("*")
                       .AllowAnyMethod()
                       .AllowAnyHeader();
            });
        });
        
        // Hosts the MQTT broker with a TCP listener on port 1883. The connection handler and the
        // connections services let the same broker accept WebSocket clients through the /mqtt
        // endpoint mapped in Configure.
        services
            .AddHostedMqttServer(server => server.WithDefaultEndpointPort(1883))
            .AddMqttConnectionHandler()
            .AddConnections();
        services.AddMqttWebSocketServerAdapter();
        //End of Mqtt Server

        services.ConfigureAndValidateOptions<JwtOptions>(Configuration.GetSection("JwtOptions"), validateOnStartup: true);
        // JwtOptions are validated while the host starts, so bad values stop startup; MqttOptions
        // are only checked when they are first resolved.
        services.ConfigureAndValidateOptions<MqttOptions>(Configuration.GetSection("MqttOptions"));

    }

    public void Configure(IApplicationBuilder app, IWebHostEnvironment env, MqttController mqttController)
    {
        if (env.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }

        // Routing runs before authentication and authorization so that endpoint metadata, such as
        // authorize attributes, is known when those two steps run.
        app.UseRouting();

        app.UseAuthentication();
        app.UseAuthorization();

        // Enable Swagger middleware for serving the Swagger JSON and UI
        app.UseSwagger();
        app.UseSwaggerUI(options =>
        {
            options.SwaggerEndpoint("/swagger/v1/swagger.json", "v1");
            options.RoutePrefix = "swagger";
            options.DocumentTitle = "In-Store API";
        });

        // Use the middleware only for the register path
        app.UseWhen(context =>
                context.Request.Path.StartsWithSegments(new PathString("/register")),
            appBuilder =>
            {
                // Runs PrimaryRegisterCheckMiddleware only for paths that start with the /register
                // segment. Unless that middleware ends the request, UseWhen rejoins the main
                // pipeline, so these requests still reach logging and the endpoints.
                appBuilder.UseMiddleware<PrimaryRegisterCheckMiddleware>();
            });

        // Registered after the /register branch, so for those requests it runs after the
        // primary-register check.
        app.UseMiddleware<LoggingMiddleware>();

        //Start of MqttServer
        app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
                // Accepts the first WebSocket sub-protocol the client offers, or an empty one when
                // it offers none.
                endpoints.MapConnectionHandler<MqttConnectionHandler>("/mqtt",
                    httpConnectionDispatcherOptions =>
                        httpConnectionDispatcherOptions.WebSockets.SubProtocolSelector =
                            protocolList => protocolList.FirstOrDefault() ?? string.Empty);
                // Exposes the registered health checks at /health.
                endpoints.MapHealthChecks("/health");

            }
        );
        // Routes each broker event to a handler on the injected controller: connection validation,
        // connect, disconnect, subscribe, unsubscribe, start and stop.
        app.UseMqttServer(server =>
        {
            server.ValidatingConnectionAsync += mqttController.ValidateConnection;
            server.ClientConnectedAsync += mqttController.OnClientConnected;
            server.ClientDisconnectedAsync += mqttController.OnClientDisconnected;
            server.ClientSubscribedTopicAsync += mqttController.OnClientSubscribed;
            server.ClientUnsubscribedTopicAsync += mqttController.OnClientUnsubscribed;
            server.StartedAsync += mqttController.OnServerStarted;
            server.StoppedAsync += mqttController.OnServerStopped;

        });

        //End of MqttServer
    }

    #endregion
}
