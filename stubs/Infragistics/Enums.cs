// Stand-in for the outside WinForms control library: the enumerations its callers set.
// Each zero value ("Default") is what a property holds before the caller sets it.

namespace Infragistics.Win
{
    /// <summary>A yes/no setting that can also be left to its default.</summary>
    public enum DefaultableBoolean
    {
        Default,
        True,
        False,
    }

    /// <summary>How a border is drawn: see-through, solid, or with the colour's own alpha.</summary>
    public enum Alpha
    {
        Default,
        Transparent,
        Opaque,
        UseAlphaLevel,
    }

    /// <summary>The look of a button; every set style draws the button flat with the appearance's colours.</summary>
    public enum UIElementButtonStyle
    {
        Default,
        FlatBorderless,
        WindowsVistaButton,
        Office2007RibbonButton,
    }
}
