// Stand-in for the outside WinForms control library: a bag of colours that a control draws itself with.
// Colours left at Color.Empty are not set. The "2" colours (gradient ends) and BorderColor3DBase
// are kept but not drawn.
using System.Drawing;

namespace Infragistics.Win
{
    public class Appearance
    {
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color BackColorDisabled { get; set; }
        public Color BackColorDisabled2 { get; set; }
        public Alpha BorderAlpha { get; set; }
        public Color BorderColor { get; set; }
        public Color BorderColor2 { get; set; }
        public Color BorderColor3DBase { get; set; }
    }
}
