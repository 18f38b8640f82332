/*
 * Shows a small dialog that takes a code from the user and sends it to the vendor as an
 * INDICATEPARTNER request over the selected trading system's connection. The constructor builds
 * the controls and then replaces their captions with localized text. Submit checks the code, wraps
 * it in a MessageRequest inside a VendorMessage, sends it, reports success and closes. Any
 * exception on that path is shown to the user and also closes the dialog, while Cancel only closes
 * it.
 */
using com.TalnoNor.Trading.controls.AdvancedStyle;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using com.TalnoNor.Trading.commons.messages;
using com.TalnoNor.Trading.controls.element;
using System.Collections.Generic;

namespace IndicatePartner
{
    public partial class IndicatePartnerForm : AdvancedForm, ILocalizable
    {
        public IndicatePartnerForm()
        {
            InitializeComponent();
            // Localize must run after InitializeComponent, because it overwrites the designer's
            // literal captions and needs the controls to exist.
            Localize();
        }

        public void Localize()
        {
            this.Text = Translator.LocalizeMessage("Externalpanels.IndicatePartner.EnterCode");
            submitButton.Text = Translator.LocalizeMessage("Externalpanels.IndicatePartner.Submit");
            cancelButton.Text = Translator.LocalizeMessage("Externalpanels.IndicatePartner.Cancel");
            codeLabel.Text = Translator.LocalizeMessage("Externalpanels.IndicatePartner.Code");
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // A null or empty code returns early and leaves the dialog open for another try,
                // but text made only of spaces passes this check.
                if(string.IsNullOrEmpty(codeTextBox.Text))
                {
                    MessageDialog.Show("Can't send message. Error: Empty Code", null);
                    return;
                }

                var indicatePartnerMessage = new VendorMessage();
                var informationMessagebase = new MessageRequest(RequestType.INDICATEPARTNER);

                // The request carries one content entry, which holds the raw text box value.
                informationMessagebase.SetMessageContent(new List<InformationMessageContent>()
                {
                    new InformationMessageContent() { code = codeTextBox.Text},
                });

                indicatePartnerMessage.SetInformationMessageBase(informationMessagebase);

                // Without a cache or a connection nothing is sent; the catch below reports that as
                // an error.
                (ServiceLocator.GetInstance().SelectedTradingSystem.DCache?.GetTradingConnection() ?? throw new InvalidOperationException("No connection")).SendMessageToVendor(indicatePartnerMessage);

                // The success message appears only if SendMessageToVendor returned without
                // throwing.
                MessageDialog.Show(Translator.LocalizeMessage("screen.email.success"), Translator.LocalizeMessage("screen.email.info"),
                    MessageBoxButtons.OK, AdvancedMessageBoxIcon.Zircon, true, null, null, true);

                this.Close();
            }
            catch (Exception ex)
            {
                // Failures close the dialog as well, so the user has to open it again to retry.
                MessageDialog.Show($"Can't send message. Error: {ex.Message}", null);
                this.Close();
            }
        }

        private System.ComponentModel.IContainer components = null;
        private com.TalnoNor.Trading.controls.AdvancedStyle.AdvancedLabel codeLabel;
        private com.TalnoNor.Trading.controls.AdvancedStyle.AdvancedTextBox codeTextBox;
        private com.TalnoNor.Trading.controls.AdvancedStyle.AdvancedButton submitButton;
        private com.TalnoNor.Trading.controls.AdvancedStyle.AdvancedButton cancelButton;
    }
}
