// Stand-in for the outside WinForms control library: a push button drawn from an Appearance.
// It is a plain WinForms Button; a set ButtonStyle makes it flat so that the appearance's back colour,
// disabled back colour, border colour and border alpha show, and the pressed appearance's back colour
// shows while the mouse is down.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraButton : Button
    {
        Appearance appearance;
        Appearance pressedAppearance;
        UIElementButtonStyle buttonStyle;
        DefaultableBoolean useOsThemes;
        Color normalBackColor = Color.Empty;
        Color shownBackColor = Color.Empty;

        public Appearance Appearance
        {
            get { return appearance; }
            set
            {
                appearance = value;
                if (value != null && !value.BackColor.IsEmpty)
                    normalBackColor = value.BackColor;
                ApplyLook();
            }
        }

        public Appearance PressedAppearance
        {
            get { return pressedAppearance; }
            set { pressedAppearance = value; ApplyLook(); }
        }

        public UIElementButtonStyle ButtonStyle
        {
            get { return buttonStyle; }
            set { buttonStyle = value; ApplyLook(); }
        }

        /// <summary>False keeps the OS theme from painting over the set colours.</summary>
        public DefaultableBoolean UseOsThemes
        {
            get { return useOsThemes; }
            set { useOsThemes = value; UseVisualStyleBackColor = value != DefaultableBoolean.False; }
        }

        /// <summary>Whether the dotted focus rectangle is drawn when the button has the focus.</summary>
        public bool ShowFocusRect { get; set; } = true;

        /// <summary>Whether the thick outline of the form's default (accept) button is drawn.</summary>
        public bool ShowOutline { get; set; } = true;

        /// <summary>The colour while enabled; while disabled the appearance's BackColorDisabled shows instead.</summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { normalBackColor = value; ApplyBackColor(); }
        }

        protected override bool ShowFocusCues
        {
            get { return ShowFocusRect && base.ShowFocusCues; }
        }

        public override void NotifyDefault(bool value)
        {
            base.NotifyDefault(value && ShowOutline);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            ApplyBackColor();
            base.OnEnabledChanged(e);
        }

        void ApplyLook()
        {
            ApplyBackColor();
            if (buttonStyle == UIElementButtonStyle.Default)
                return;
            FlatStyle = FlatStyle.Flat;
            bool border = buttonStyle != UIElementButtonStyle.FlatBorderless
                && (appearance == null || appearance.BorderAlpha != Alpha.Transparent);
            FlatAppearance.BorderSize = border ? 1 : 0;
            // The flat border and pressed colours take only opaque colours (never Empty or see-through).
            if (appearance != null && appearance.BorderColor.A == 255)
                FlatAppearance.BorderColor = appearance.BorderColor;
            if (pressedAppearance != null && pressedAppearance.BackColor.A == 255)
                FlatAppearance.MouseDownBackColor = pressedAppearance.BackColor;
        }

        void ApplyBackColor()
        {
            Color disabled = appearance == null ? Color.Empty : appearance.BackColorDisabled;
            Color target = !Enabled && !disabled.IsEmpty ? disabled : normalBackColor;
            // Write only on a change, so that a button without colours keeps its themed back colour.
            if (target != shownBackColor)
            {
                shownBackColor = target;
                base.BackColor = target;
            }
        }
    }
}
