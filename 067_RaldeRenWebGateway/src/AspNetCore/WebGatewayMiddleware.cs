/*
 * Middleware that accepts WebSocket upgrade requests and runs each one as a gateway session until
 * it ends. Other requests, and all requests once the host starts stopping, go to the next
 * middleware. One static registration on ApplicationStopping, shared by all instances, clears the
 * running flag and closes every open session.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using System.Net.WebSockets;
using RaldeRen.WebGateway.Diagnostics;
using RaldeRen.WebGateway.Services;

namespace RaldeRen.WebGateway.AspNetCore
{
    class WebGatewayMiddleware : WebGatewaySession, IMiddleware
    {
        #region members
        private readonly WebGatewayOptions options;
        #endregion

        #region construction

        public WebGatewayMiddleware(WebGatewayService webGatewayService, IOptionsMonitor<WebGatewayOptions> options, IHostApplicationLifetime hostLifetime)
            : base(webGatewayService)
        {
            this.options = options.CurrentValue;

            // Instances are transient, so the static field guards against registering a stop
            // callback per instance.
            if (AppShutdownHandler == default)
            {
                AppShutdownHandler = hostLifetime.ApplicationStopping.Register(ApplicationShutdownHandler);
            }
        }
        #endregion

        #region Methods
        static private void ApplicationShutdownHandler()
        {
            IsRunning = false;
            WebGatewaySession.CloseAllSessions();
        }

        #endregion

        #region IMiddleware interface
        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            try
            {
                if (IsRunning && context.WebSockets.IsWebSocketRequest)
                {
                    using (WebSocket webSocket = await context.WebSockets.AcceptWebSocketAsync())
                    {
                        await HandleSessionAsync(webSocket, context.Connection.RemoteIpAddress, context.Connection.RemotePort, options);
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // On failure the status is set to 500 only if headers are not yet sent, and the
                // request still continues to the next middleware.
                if (!context.Response.HasStarted)
                    context.Response.StatusCode = 500;
            }

            await next.Invoke(context);
        }
        #endregion

        private static bool IsRunning = true;
        private static CancellationTokenRegistration AppShutdownHandler;
    }
}
