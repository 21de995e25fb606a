// Stand-in for OWIN's IAppBuilder and SignalR's MapSignalR (not served for net48 here).
// Nothing in the portal hosts OWIN, so Startup.Configuration is never called; the chat's
// real-time hub runs outside the portal (appSetting SignalRExtUrl).
namespace Owin
{
    public interface IAppBuilder
    {
    }

    public static class OwinExtensions
    {
        public static IAppBuilder MapSignalR(this IAppBuilder app)
        {
            return app;
        }
    }
}
