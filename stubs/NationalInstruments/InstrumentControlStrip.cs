// Stand-in for the outside graph control library: the tool strip shown above a graph. The callers
// fill it with ordinary tool strip items, so it is a plain ToolStrip.
using System.Windows.Forms;

namespace NationalInstruments.UI.WindowsForms
{
    public class InstrumentControlStrip : ToolStrip
    {
    }
}
