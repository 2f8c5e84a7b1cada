/*
 * Runs the WebCon sync for each named enova database. It finds the database and its configured
 * login, then runs the sync items in turn. Push items get a session that is disposed without
 * saving. Pull items get one that is saved after pulling. The same item instances are reused for
 * every database.
 */
using dorbenor.webcon.core.Configuration;
using dorbenor.webcon.core.Model;
using dorbenor.webcon.core.Provider;
using SimpleInjector;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Kadry;
using Soneta.Types;
using System.Linq;
using NLog;
using dorbenor.webcon.core;

namespace dorbenor.webcon.core.Sync;

public class Sync
{
    private static readonly Logger log = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Run in this order: the client, then the employees, then the documents filed under them.
    /// </summary>
    private readonly object[] providers = new object[]
    {
        new ClientSyncItem(),
        new EmployeeSyncItem(),
        new DocumentSyncItem(),
    };

    public void Run(string[] databases)
    {
        foreach (var name in databases)
        {
            log.Info($"Starting sync for '{name}'");
            var database = BusApplication.Instance[name, false];

            // A missing database or missing configuration is logged and skipped, so the other
            // names still sync.
            if (database == null)
            {
                log.Error($"Database '{name}' not found!");
                continue;
            }

            var config = WebConConfiguration.Default.Databases
                .FirstOrDefault(f => f.Database == name);

            if (config == null)
            {
                log.Error($"Brak konfiguracji dla bazy '{name}'");
                continue;
            }

            using (Login login = database.Login(false, config.Operator, config.Password))
            {
                foreach (var syncItem in this.providers)
                {
                    log.Info($"Current provider: {syncItem}");

                    if (syncItem is IPushSyncItem push)
                    {
                        using (Session session = login.CreateSession(true, false))
                        {
                            push.Push(session);
                        }
                    }

                    if (syncItem is IPullSyncItem pull)
                    {
                        using (Session session = login.CreateSession(false, false))
                        {
                            pull.Pull(session);
                            // This Save raises the Saved event that DocumentSyncItem handles,
                            // deleting the pulled WFD_IDs from WebCon only after enova has stored
                            // them.
                            session.Save();
                        }
                    }
                }
            }
        }
    }
}
