// Stand-in for the enova365 ERP (Soneta.Business): sessions, tables, rows, records and keys kept in memory
// for the life of the process, with only the members that the add-on and its generated code use.
using Soneta.Business.App;

namespace Soneta.Business
{
    public interface ISessionable
    {
        Session Session { get; }
    }

    public interface IRow : ISessionable
    {
        int ID { get; }
    }

    public interface IRowInvoker
    {
        void Invoke(Action<RowBase> invoker);
    }

    public interface IRecordInvoker<TRow, TResult>
    {
        TResult InvokeAction(Delegate action, Action<Record, Delegate> invoker);
    }

    public delegate void RowDelegate<TRow>(TRow row);
    public delegate void RowDelegate<TRow, TValue>(TRow row, ref TValue value);
    public delegate void RowAccessRightsDelegate<TRow>(TRow row, ref AccessRights rights);
    public delegate void RowReadOnlyDelegate<TRow>(TRow row, ref bool readOnly);

    public enum RowState { Detached, Added, Unchanged, Modified, Deleted }

    public enum AccessRights { Denied, ReadOnly, Granted }

    public enum ActionMode { ReadOnlySession }

    public class Session : ISessionable, IDisposable
    {
        private readonly Dictionary<TableInfo, List<Row>> rows = new();
        private Dictionary<TableInfo, List<Row>> snapshotRows;
        private List<(Row Row, Record Record, RowState State)> snapshot;
        private int lastAddedId;

        internal Session(Login login)
        {
            Login = login;
            Modules = new Cache<ModuleInfo, Module>(info => info.Factory(this));
            Tables = new Cache<TableInfo, Table>(info => info.CreateTable(this));
            Keys = new Cache<KeyInfo, Key>(info => info.Factory(Tables[info.Table]));
        }

        public Login Login { get; }
        Session ISessionable.Session => this;
        public Cache<ModuleInfo, Module> Modules { get; }
        public Cache<TableInfo, Table> Tables { get; }
        public Cache<KeyInfo, Key> Keys { get; }
        public List<Verifier> Verifiers { get; } = new();

        public event EventHandler Saved;

        /// <summary>The session's rows of a table, read from the database on first use.</summary>
        internal List<Row> Rows(TableInfo info)
        {
            if (rows.TryGetValue(info, out var list)) return list;
            rows[info] = list = new List<Row>();
            foreach (var (id, rec) in Login.Database.Records(info))
            {
                var row = Tables[info].NewRow();
                row.Attach(this, id, RowState.Unchanged, rec.Clone());
                list.Add(row);
                row.CallOnLoaded();
            }
            return list;
        }

        internal IEnumerable<Row> Live(TableInfo info) => Rows(info).Where(r => r.State != RowState.Deleted);

        internal IReadOnlyCollection<Row> Loaded(TableInfo info) => rows.TryGetValue(info, out var list) ? list : Array.Empty<Row>();

        /// <summary>
        /// Rows can be added and edited here without an open transaction, whereas enova365 accepts
        /// edits only inside a transaction started with Logout(true), so code that works against
        /// this stub can still fail in the real ERP.
        /// </summary>
        public T AddRow<T>(T row) where T : Row
        {
            row.Attach(this, --lastAddedId, RowState.Added, row.Rec ?? row.TableInfoOf.CreateRecord());
            Rows(row.TableInfoOf).Add(row);
            row.CallOnAdded();
            return row;
        }

        /// <summary>Starts a transaction: disposed without Commit it undoes the session's changes since this call.</summary>
        public Transaction Logout(bool editMode)
        {
            snapshotRows = rows.ToDictionary(kv => kv.Key, kv => kv.Value.ToList());
            snapshot = rows.Values.SelectMany(l => l).Select(r => (r, r.Rec.Clone(), r.State)).ToList();
            return new Transaction(this);
        }

        internal void EndTransaction(bool commit)
        {
            if (!commit && snapshot != null)
            {
                foreach (var row in rows.Values.SelectMany(l => l)) row.State = RowState.Detached;
                rows.Clear();
                foreach (var (info, list) in snapshotRows) rows[info] = list;
                foreach (var (row, rec, state) in snapshot) row.Attach(this, row.ID, state, rec);
            }
            snapshot = null;
        }

        /// <summary>Writes added, edited and deleted rows to the database, unless a verifier of a row in the session fails.</summary>
        public void Save()
        {
            var failed = Verifiers.FirstOrDefault(v => v.Row is Row r && r.Session == this
                && r.State != RowState.Detached && r.State != RowState.Deleted && !v.Check());
            if (failed != null)
                throw new InvalidOperationException($"Nie można zapisać: {failed.Description}");

            foreach (var (info, list) in rows)
            {
                var saved = Login.Database.Records(info);
                foreach (var row in list.ToArray())
                {
                    switch (row.State)
                    {
                        case RowState.Added:
                            row.ID = Login.Database.NextId();
                            goto case RowState.Modified;
                        case RowState.Modified:
                            saved[row.ID] = row.Rec.Clone();
                            row.State = RowState.Unchanged;
                            break;
                        case RowState.Deleted:
                            saved.Remove(row.ID);
                            list.Remove(row);
                            row.State = RowState.Detached;
                            break;
                    }
                }
            }
            Verifiers.Clear();
            Saved?.Invoke(this, EventArgs.Empty);
        }

        public void InvokeChanged()
        {
        }

        public void Dispose()
        {
        }
    }

    public class Transaction : IDisposable
    {
        private readonly Session session;
        private bool committed;

        internal Transaction(Session session) => this.session = session;

        public void Commit() => committed = true;

        public void Dispose() => session.EndTransaction(committed);
    }

    /// <summary>Objects of a session made once each, by the factory that the generated code hands in.</summary>
    public class Cache<TInfo, TValue>(Func<TInfo, TValue> create)
    {
        private readonly Dictionary<TInfo, TValue> items = new();

        public TValue this[TInfo info] => items.TryGetValue(info, out var v) ? v : items[info] = create(info);

        internal IEnumerable<TValue> Values => items.Values;
    }

    public abstract class Module : ISessionable
    {
        protected Module(Session session) => Session = session;

        public Session Session { get; }
    }

    public abstract class Record
    {
        public abstract Record Clone();

        public virtual void Load(RecordReader creator)
        {
        }
    }

    public abstract class GuidedRecord : Record
    {
        public Guid Guid;
    }

    public abstract class RecordReader
    {
        public abstract Guid Read_guid();
        public abstract string Read_string();
        public abstract DateTime Read_datetime();
        public abstract Types.Date Read_date();
        public abstract int Read_int();
        public abstract IRow Read_Row(string table);
    }

    public class RowCreator
    {
    }

    public abstract class RowBase
    {
        protected virtual void OnAdded() { }
        protected virtual void OnLoaded() { }
        protected virtual void OnEditing() { }
        protected virtual void OnDeleting() { }
        protected virtual void OnDeleted() { }
        protected virtual void OnRepacked() { }

        internal void CallOnAdded() => OnAdded();
        internal void CallOnLoaded() => OnLoaded();
    }

    public abstract class Row : RowBase, IRow
    {
        internal Record Rec;

        public int ID { get; internal set; }
        public Session Session { get; private set; }
        public RowState State { get; internal set; } = RowState.Detached;
        public Table Table => Session.Tables[TableInfo];
        protected abstract TableInfo TableInfo { get; }
        protected virtual Row PrimaryRow => null;
        internal TableInfo TableInfoOf => TableInfo;

        protected abstract void AssignRecord(Record rec);

        internal void Attach(Session session, int id, RowState state, Record rec)
        {
            Session = session;
            ID = id;
            State = state;
            Rec = rec;
            if (rec is GuidedRecord g && g.Guid == Guid.Empty) g.Guid = Guid.NewGuid();
            AssignRecord(rec);
        }

        protected internal void GetRecord()
        {
            Rec ??= TableInfo.CreateRecord();
            AssignRecord(Rec);
        }

        protected internal void GetEdit(bool assign)
        {
            if (Rec == null || assign) GetRecord();
            if (State == RowState.Unchanged)
            {
                State = RowState.Modified;
                OnEditing();
            }
        }

        public void Delete()
        {
            OnDeleting();
            if (State == RowState.Added)
            {
                Session.Rows(TableInfo).Remove(this);
                State = RowState.Detached;
            }
            else
                State = RowState.Deleted;
            OnDeleted();
        }

        /// <summary>Keys are computed on each look-up, so there is nothing to resynchronise.</summary>
        protected void ResyncSet(KeyInfo key)
        {
        }

        /// <summary>Gives the referenced row as this session sees it.</summary>
        protected Row GetRowReference(ref IRow reference)
        {
            if (reference is Row row && row.Session != Session && Session != null)
                reference = Session.Live(row.TableInfo).FirstOrDefault(r => r.ID == row.ID);
            return (Row)reference;
        }

        public virtual AccessRights GetObjectRight() => CalcObjectRight();
        protected virtual AccessRights GetParentsObjectRight() => CalcParentsObjectRight();
        /// <summary>
        /// Every row gets full rights here whoever the operator is, unlike enova365, which works a
        /// row's rights out from the operator's permissions.
        /// </summary>
        protected AccessRights CalcObjectRight() => AccessRights.Granted;
        protected AccessRights CalcParentsObjectRight() => AccessRights.Granted;
        protected virtual bool CalcReadOnly() => false;
    }

    public abstract class GuidedRow : Row
    {
        protected GuidedRow(bool guided)
        {
        }
    }

    /// <summary>A part of a row kept in the parent's record: reads and edits go through the parent.</summary>
    public abstract class SubRow : RowBase, IRow
    {
        private Row parent;

        public void AssignParent(Row row, string name) => parent = row;

        public Session Session => parent.Session;
        public int ID => parent.ID;

        protected void GetRecord() => parent.GetRecord();

        protected void GetEdit(bool assign) => parent.GetEdit(true);
    }

    public abstract class Table : ISessionable, System.Collections.IEnumerable
    {
        internal TableInfo Info;

        public Session Session { get; internal set; }

        /// <summary>The module that declares the table's generated class.</summary>
        public Module Module
        {
            get
            {
                for (var t = GetType(); t != null; t = t.BaseType)
                    if (t.DeclaringType != null && typeof(Module).IsAssignableFrom(t.DeclaringType))
                        return Session.Modules.Values.FirstOrDefault(m => m.GetType() == t.DeclaringType);
                return null;
            }
        }

        public Key PrimaryKey => new AllRowsKey(this);

        public TableRows Rows => new(Session.Loaded(Info));

        public Row this[int id] => Session.Live(Info).FirstOrDefault(r => r.ID == id);

        public Row[] this[int[] ids]
        {
            get
            {
                var result = Array.CreateInstance(Info.RowType, ids.Length);
                for (int i = 0; i < ids.Length; i++) result.SetValue(this[ids[i]], i);
                return (Row[])result;
            }
        }

        public Row this[Guid guid] => Session.Live(Info).FirstOrDefault(r => (r.Rec as GuidedRecord)?.Guid == guid);

        public IQueryable<T> AsQuery<T>() where T : Row => Session.Live(Info).Cast<T>().AsQueryable();

        protected abstract Row CreateRow(RowCreator creator);

        internal Row NewRow() => CreateRow(new RowCreator());

        protected virtual void PrepareNames(System.Text.StringBuilder names, string divider)
        {
        }

        public System.Collections.IEnumerator GetEnumerator() => Session.Live(Info).ToList().GetEnumerator();

        private class AllRowsKey(Table table) : Key(table)
        {
            protected override object[] GetData(Row row, Record rec) => new object[] { row.ID };
        }
    }

    public class TableRows(IReadOnlyCollection<Row> loaded)
    {
        /// <summary>The rows that the session has read so far.</summary>
        public IReadOnlyCollection<Row> Loaded { get; } = loaded;
    }

    public abstract class GuidedTable : Table
    {
    }

    public abstract class Key
    {
        protected Key(Table table) => Table = table;

        public Table Table { get; }

        protected abstract object[] GetData(Row row, Record rec);

        /// <summary>The session's rows, saved and added and not deleted, whose key data starts with the values.</summary>
        internal IEnumerable<Row> Matching(object[] values) =>
            Table.Session.Live(Table.Info).Where(r => GetData(r, r.Rec).Zip(values).All(p => Same(p.First, p.Second)));

        private static bool Same(object a, object b) =>
            a is Row ra && b is Row rb ? ra.TableInfoOf == rb.TableInfoOf && ra.ID == rb.ID : Equals(a, b);

        public void ForceAllRows() => Table.Session.Rows(Table.Info);
    }

    public abstract class Key<T> : Key where T : Row
    {
        protected Key(Table table) : base(table)
        {
        }

        public T Find(params object[] values) => (T)Matching(values).FirstOrDefault();
    }

    public class SubTable<T>(Key key, params object[] values) : IEnumerable<T> where T : Row
    {
        public IEnumerator<T> GetEnumerator() => key.Matching(values).Cast<T>().GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class Verifier
    {
        protected Verifier(IRow row) => Row = row;

        public IRow Row { get; }
        public virtual string Description => GetType().Name;

        protected abstract bool IsValid();

        internal bool Check() => IsValid();
    }

    public abstract class RequiredVerifier : Verifier
    {
        private readonly string fieldName;

        protected RequiredVerifier(IRow row, string field) : base(row) => this.fieldName = field;

        public override string Description => $"pole '{fieldName}' jest wymagane";
    }

    public class NamedStream : MemoryStream
    {
        public NamedStream(string name, byte[] data) : base(data ?? Array.Empty<byte>()) => Name = name;

        public string Name { get; }
    }

    public class RequiredException(IRow row, string field) : Exception($"Pole '{field}' jest wymagane");

    public class ValueToLongException(IRow row, string field, int length)
        : Exception($"Wartość pola '{field}' jest dłuższa niż {length} znaków");

    public class RowNotFoundException(string message) : Exception(message);

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class RequiredAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ParentTableAttribute(string table) : Attribute
    {
        public string Table { get; } = table;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ActionAttribute(string caption) : Attribute
    {
        public string Caption { get; } = caption;
        public ActionMode Mode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ContextAttribute : Attribute
    {
    }

    /// <summary>Registers a worker class with the ERP for rows of the context type.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class WorkerAttribute(Type workerType, Type contextType) : Attribute
    {
        public Type WorkerType { get; } = workerType;
        public Type ContextType { get; } = contextType;
    }
}

namespace Soneta.Business.Db
{
    public class BusinessModule : Module
    {
        private static readonly ModuleInfo info = new(session => new BusinessModule(session));

        private BusinessModule(Session session) : base(session)
        {
        }

        public static BusinessModule GetInstance(ISessionable session) => (BusinessModule)session.Session.Modules[info];
    }
}
