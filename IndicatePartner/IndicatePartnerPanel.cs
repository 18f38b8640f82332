/*
 * Serves as an exported panel whose visible job is to open the partner-code dialog. Populate hides
 * the host window and shows IndicatePartnerForm modally. When that form closes, the host window is
 * closed too. The host is found two levels up the parent chain, and the panel itself stays
 * invisible.
 */
using System.Drawing;
using System.Windows.Forms;
using com.TalnoNor.Trading.commons.external;

namespace IndicatePartner
{
    /// <summary>
    /// This is a panel of the Indicate partner feature in the form of a user control that may be exported into the control panel.
    /// Please note that the control is exported by the ExportableAttribute.
    /// </summary>
    [Exportable]
    public class IndicatePartnerPanel : UserControl, IExternalComponent, IPanelComponent
    {        
        /// <summary>
        /// Takes the grandparent control as a HostForm and returns null when there is no parent or
        /// the grandparent is some other type, so every caller checks for null.
        /// </summary>
        private HostForm clientControlPanel
        {
            get
            {
                if (Parent == null)
                {
                    return null;
                }
                return this.Parent?.Parent as HostForm;
            }
        }

        public string ComponentName => "Indicate partner";

        public Control Content => this;

        public Icon PanelIcon { get { return null; } }

        public string PanelHeader
        {
            get
            {
                return Translator.LocalizeMessage("Externalpanels.IndicatePartner.Header");
            }
        }

        Icon IExternalComponent.IconImage => null;

        public bool OnlySinleInstance => false;

        private IndicatePartnerForm partnerForm;

        public IndicatePartnerPanel()
        {
            this.Visible = false;
        }

        public void Populate()
        {
            // partnerForm is not cleared after the dialog ends, so every later call returns here
            // and the dialog opens at most once per panel instance.
            if (partnerForm != null)
                return;

            HideControlPanel();
            partnerForm = new IndicatePartnerForm();
            partnerForm.FormClosed += IndicatePartnerForm_FormClosed;
            // ShowDialog blocks until the form closes, and FormClosed closes the host before
            // control returns to the Dispose call.
            partnerForm.ShowDialog();           
            partnerForm.Dispose();
        }

        private void IndicatePartnerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.clientControlPanel?.Close();
        }

        private void HideControlPanel()
        {
            var clientForm = this.clientControlPanel;
            if (clientForm == null)
            {
                return;
            }
            ((IPanelHost)clientForm).SetWindowHiddenByUser(true);
            clientForm.Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            // Detaches the handler so the form no longer refers to this panel once it is disposed.
            if (partnerForm != null)
                partnerForm.FormClosed -= IndicatePartnerForm_FormClosed;

            base.Dispose(disposing);
        }
    }
}
