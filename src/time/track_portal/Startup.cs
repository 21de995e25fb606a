/*
 * Registers SignalR hub routes on the OWIN pipeline at application startup.
 */
using Owin;

namespace time.track_portal
{
    
    public class Startup
    {
        public void Configuration(IAppBuilder app)
        {
            app.MapSignalR();
        }
    }
}
