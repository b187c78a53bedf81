using System.Windows.Forms;

namespace BBFirmwareUpdater
{
    // Message box shown over the updater window (over the active window when no owner is given).
    public static class CenteredMessageBox
    {
        public static DialogResult Show(string text)
        {
            return Show(Form.ActiveForm, text, string.Empty, MessageBoxButtons.OK);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return Show(owner, text, caption, MessageBoxButtons.OK);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return owner == null ? MessageBox.Show(text, caption, buttons) : MessageBox.Show(owner, text, caption, buttons);
        }
    }
}
