// Stand-in for the enova365 ERP (Soneta.Kadry): employees with the data that the add-on sends to WebCon,
// settable so that the host can enter them.
using Soneta.Business;
using Soneta.Business.App;
using Soneta.Types;

namespace Soneta.Kadry
{
    public class KadryModule : Module
    {
        private static readonly ModuleInfo info = new(session => new KadryModule(session));
        internal static readonly TableInfo PracownicyInfo = new TableInfo.Create<Pracownicy, Pracownik, PracownikRecord>("Pracownicy");
        internal static readonly KeyInfo WgKoduInfo = new(PracownicyInfo, table => new Pracownicy.WgKoduKey(table)) { Name = "WgKodu", Unique = true, KeyFields = new[] { "Kod" } };

        private KadryModule(Session session) : base(session)
        {
        }

        public static KadryModule GetInstance(ISessionable session) => (KadryModule)session.Session.Modules[info];

        public Pracownicy Pracownicy => (Pracownicy)Session.Tables[PracownicyInfo];

        public class DokumentOsobyRow
        {
            public string Rodzaj { get; set; } = "";
            public string SeriaNumer { get; set; } = "";
        }

        public class ObywatelstwoRow
        {
            public string Nazwa { get; set; } = "";
        }
    }

    public class Pracownicy : Table
    {
        public WgKoduKey WgKodu => (WgKoduKey)Session.Keys[KadryModule.WgKoduInfo];

        protected override Row CreateRow(RowCreator creator) => new Pracownik();

        public class WgKoduKey(Table table) : Key<Pracownik>(table)
        {
            protected override object[] GetData(Row row, Record rec) => new object[] { ((PracownikRecord)rec).Kod };

            public Pracownik this[string kod] => Find(kod);
        }
    }

    public class Pracownik : Row
    {
        private PracownikRecord record;

        protected override TableInfo TableInfo => KadryModule.PracownicyInfo;

        protected override void AssignRecord(Record rec) => record = (PracownikRecord)rec;

        private PracownikRecord Edit()
        {
            GetEdit(record == null);
            return record;
        }

        public string Kod { get { GetRecord(); return record.Kod; } set => Edit().Kod = value; }
        public string Imie { get { GetRecord(); return record.Imie; } set => Edit().Imie = value; }
        public string Nazwisko { get { GetRecord(); return record.Nazwisko; } set => Edit().Nazwisko = value; }
        public string PESEL { get { GetRecord(); return record.PESEL; } set => Edit().PESEL = value; }
        /// <summary>
        /// Edits through Adres or the dated history bypass Edit, so they never mark a saved row
        /// Modified and Save does not write them; enova365 marks the row.
        /// </summary>
        public Adres Adres { get { GetRecord(); return record.Adres; } }

        /// <summary>The employee's data in force on the day; the stand-in keeps one version.</summary>
        public PracHistoria this[Date date] { get { GetRecord(); return record.Historia; } }
    }

    public class Adres
    {
        public string Pełny { get; set; } = "";
    }

    public class PracHistoria
    {
        public KadryModule.DokumentOsobyRow Dokument { get; set; } = new();
        public KadryModule.ObywatelstwoRow Obywatelstwo { get; set; } = new();
    }

    public sealed class PracownikRecord : Record
    {
        public string Kod = "", Imie = "", Nazwisko = "", PESEL = "";
        public Adres Adres = new();
        public PracHistoria Historia = new();

        public override Record Clone()
        {
            var copy = (PracownikRecord)MemberwiseClone();
            copy.Adres = new Adres { Pełny = Adres.Pełny };
            copy.Historia = new PracHistoria
            {
                Dokument = new() { Rodzaj = Historia.Dokument.Rodzaj, SeriaNumer = Historia.Dokument.SeriaNumer },
                Obywatelstwo = new() { Nazwa = Historia.Obywatelstwo.Nazwa },
            };
            return copy;
        }
    }
}

namespace Soneta.KadryPlace
{
    /// <summary>The namespace of the ERP's payroll; the add-on names it and uses none of its types.</summary>
    internal static class Namespace
    {
    }
}
