// Test-only, part of the server stand-in (no real backend path): POST /Test/DropConnection {"Uid": "..."} aborts that
// user's hub connection, as a network drop would, so the app's reconnect during a live match can be tried. Kept minimal.
using System.Collections.Concurrent;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.SignalR;
using static DravaNia.Server.Api;

namespace DravaNia.Server
{
    public static class DropApi
    {
        /// <summary>Each user's latest hub connection (set when entering the pool or reconnecting).</summary>
        public static readonly ConcurrentDictionary<string, HubCallerContext> Connections = new ConcurrentDictionary<string, HubCallerContext>();

        public static void Map(WebApplication app)
        {
            Post(app, "/Test/DropConnection", c =>
            {
                if (!Connections.TryRemove(c.Str("Uid"), out var connection))
                    return NotFound("No hub connection of this user");
                // The connection's own request is cut, not closed by the hub: the client sees a drop and reconnects.
                connection.GetHttpContext().Abort();
                return Json(true);
            }, anonymous: true);
        }
    }
}
