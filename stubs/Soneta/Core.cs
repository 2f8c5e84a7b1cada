// Stand-in for the enova365 ERP (Soneta.Core): the company's settings, kept per database.
using Soneta.Business;
using Soneta.Business.App;

namespace Soneta.Core
{
    public class CoreModule : Module
    {
        private static readonly ModuleInfo info = new(session => new CoreModule(session));

        private CoreModule(Session session) : base(session) => Config = new ConfigModule(session.Login.Database);

        public static CoreModule GetInstance(ISessionable session) => (CoreModule)session.Session.Modules[info];

        public ConfigModule Config { get; }
    }

    public class ConfigModule(Database database)
    {
        public FirmaConfig Firma { get; } = new(database);
    }

    public class FirmaConfig(Database database)
    {
        public PieczątkaFirmy Pieczątka { get; } = new(database);
    }

    public class PieczątkaFirmy(Database database)
    {
        public string NIP
        {
            get => database.NIP;
            // Applied at once without Save, unlike enova365's company settings.
            set => database.NIP = value;
        }
    }
}
