// Stand-in for the enova365 ERP (Soneta.Types, Soneta.Langs): only what the add-on uses.
namespace Soneta.Types
{
    /// <summary>A calendar day without time.</summary>
    public readonly record struct Date
    {
        private readonly DateTime value;

        public Date(int year, int month, int day) => value = new DateTime(year, month, day);
        private Date(DateTime dt) => value = dt.Date;

        public static Date Today => new Date(DateTime.Today);
        public static Date MaxValid => new Date(DateTime.MaxValue);

        public static explicit operator Date(DateTime dt) => new Date(dt);
        public static bool operator >(Date a, Date b) => a.value > b.value;
        public static bool operator <(Date a, Date b) => a.value < b.value;

        public override string ToString() => value.ToString("yyyy-MM-dd");
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class CaptionAttribute(string caption) : Attribute
    {
        public string Caption { get; } = caption;
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class MaxLengthAttribute(int length) : Attribute
    {
        public int Length { get; } = length;
    }
}

namespace Soneta.Langs
{
    [AttributeUsage(AttributeTargets.Method)]
    public class TranslateIgnoreAttribute : Attribute
    {
    }
}
