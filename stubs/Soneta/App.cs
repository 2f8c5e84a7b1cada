// Stand-in for the enova365 ERP (Soneta.Business.App): the application, its databases and logins, and the
// module, table and key descriptions that generated code hands in. All in memory for the life of the process.
namespace Soneta.Business.App
{
    public class BusApplication
    {
        private readonly Dictionary<string, Database> databases = new();

        public static BusApplication Instance { get; } = new();

        /// <summary>True when the ERP runs in the browser; the host sets it.</summary>
        public bool Is365 { get; set; }

        /// <summary>The database of that name; an unknown name gives null, or a new empty database with create.</summary>
        public Database this[string name, bool create]
        {
            get
            {
                lock (databases)
                {
                    if (!databases.TryGetValue(name, out var db) && create) databases[name] = db = new Database(name);
                    return db;
                }
            }
        }
    }

    public class Database
    {
        private readonly Dictionary<TableInfo, SortedDictionary<int, Record>> tables = new();
        private int lastId;

        internal Database(string name) => Name = name;

        public string Name { get; }

        /// <summary>Company settings kept with the database.</summary>
        internal string NIP { get; set; } = "";

        public Login Login(bool windowsAuthentication, string operatorName, string password) => new(this);

        /// <summary>The saved records of a table, by ID.</summary>
        internal SortedDictionary<int, Record> Records(TableInfo info) =>
            tables.TryGetValue(info, out var records) ? records : tables[info] = new();

        internal int NextId() => ++lastId;
    }

    public class Login : IDisposable
    {
        internal Login(Database database) => Database = database;

        public Database Database { get; }

        public Session CreateSession(bool readOnly, bool config) => new(this);

        public void Dispose()
        {
        }
    }

    public class ModuleInfo(Func<Session, Module> factory)
    {
        internal Func<Session, Module> Factory { get; } = factory;
    }

    public abstract class TableInfo
    {
        private TableInfo(string name) => Name = name;

        public string Name { get; }
        internal abstract Type RowType { get; }
        internal abstract Table CreateTable(Session session);
        internal abstract Record CreateRecord();

        public class Create<TTable, TRow, TRecord>(string name) : TableInfo(name)
            where TTable : Table, new() where TRow : Row where TRecord : Record, new()
        {
            internal override Type RowType => typeof(TRow);
            internal override Table CreateTable(Session session) => new TTable { Info = this, Session = session };
            internal override Record CreateRecord() => new TRecord();
        }
    }

    public class KeyInfo(TableInfo table, Func<Table, Key> factory)
    {
        internal TableInfo Table { get; } = table;
        internal Func<Table, Key> Factory { get; } = factory;
        public string Name { get; set; }
        public bool Unique { get; set; }
        public bool PrimaryKey { get; set; }
        public string[] KeyFields { get; set; }
        public string RelationTo { get; set; }
    }

    public abstract class SubRowInfo
    {
        public class Create<TRow, TRecord> : SubRowInfo where TRow : SubRow where TRecord : Record
        {
        }
    }
}
