// Stand-in for the enova365 ERP (Soneta.Business.UI): no forms are rendered, an include only holds its source.
namespace Soneta.Business.UI
{
    public abstract class UIElement
    {
    }

    public class IncludeContainer : UIElement
    {
        public string Source { get; set; }
    }
}
