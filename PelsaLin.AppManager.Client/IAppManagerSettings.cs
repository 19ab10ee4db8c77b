/*
 * Exposes one settable flag for checking for updates on startup.
 */
namespace PelsaLin.AppManager.Client {
    public interface IAppManagerSettings {
        bool CheckForUpdatesOnStartup { get; set; }
    }
}
