/*
 * Enables WebSockets with a 120-second keep-alive, then adds the gateway middleware, which needs
 * WebSocket upgrades enabled before it runs.
 */
using Microsoft.AspNetCore.Builder;

namespace RaldeRen.WebGateway.AspNetCore
{
    public static class ApplicationBuilderExtensions
    {
        public static IApplicationBuilder UseWebGateway(this IApplicationBuilder app)
        {
            app.UseWebSockets(new WebSocketOptions { KeepAliveInterval = TimeSpan.FromSeconds(120) });
            app.UseMiddleware<WebGatewayMiddleware>();
            return app;
        }
    }
}
