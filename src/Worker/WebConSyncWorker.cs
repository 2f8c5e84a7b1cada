/*
 * Adds an enova action that syncs every database listed in the WebCon configuration; the assembly
 * attribute attaches the worker to WebConFiles.
 */
using dorbenor.webcon.core.Configuration;
using dorbenor.webcon.core.Model;
using dorbenor.webcon.core.Provider;
using dorbenor.webcon.core.Sync;
using SimpleInjector;
using Soneta.Business;
using System.Linq;
using dorbenor.webcon.core.Worker;

[assembly: Worker(typeof(WebConSyncWorker), typeof(WebConFiles))]

namespace dorbenor.webcon.core.Worker
{
    public class WebConSyncWorker
    {
        [Action("DorbeNor Tools\\Synchronizacja danych z WebCon", Mode = ActionMode.ReadOnlySession)]
        public void Action()
        {
            // Setup DI container
            if (!DependencyContainer.Instance.GetCurrentRegistrations().ToArray().Any(x =>
                    x.ServiceType == typeof(IConfigInfoProvider)))
            {
                DependencyContainer.Instance.Register<IConfigInfoProvider, EnovaConfigInfoProvider>();
            }

            // Sync must be created after the registration above, because each sync item resolves
            // IConfigInfoProvider in its constructor.
            Sync.Sync sync = new Sync.Sync();
            sync.Run(WebConConfiguration.Default.Databases.Select(s => s.Database)
                .ToArray());
        }
    }
}
