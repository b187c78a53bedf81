/*
 * Declares what a form with several displays must offer: clearing them, and sending settings,
 * notifications or errors to the display picked by an integer ID.
 */
using System;
using System.Windows.Forms;

namespace USBPowerMeter
{
    public interface IMultiDisplayForm
    {
        void ClearDisplay();
        void UpdateAppropriatePanel(int ID, Object objSettings);
        void UpdateAppropriateNotifications(int ID, string msg);
        void UpdateAppropriateNotificationsArrow(int ID, string msg);
        void UpdateAppropriateErrors(int ID, string msg);
        void UpdateAppropriateErrorsArrow(int ID, string msg);
        void UpdateAppropriatePanelArrow(int ID, Object objSettings);
    }
}
