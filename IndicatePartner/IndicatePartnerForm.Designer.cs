using System;
using com.TalnoNor.Trading.controls.AdvancedStyle;

namespace IndicatePartner
{
    partial class IndicatePartnerForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.codeLabel = new com.TalnoNor.Trading.controls.AdvancedStyle.AdvancedLabel();
            this.codeTextBox = new com.TalnoNor.Trading.controls.AdvancedStyle.AdvancedTextBox();
            this.submitButton = new com.TalnoNor.Trading.controls.AdvancedStyle.AdvancedButton();
            this.cancelButton = new com.TalnoNor.Trading.controls.AdvancedStyle.AdvancedButton();
            ((System.ComponentModel.ISupportInitialize)(this.submitButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cancelButton)).BeginInit();
            this.SuspendLayout();
            // 
            // codeLabel
            // 
            this.codeLabel.AutoSize = true;
            this.codeLabel.CustomBackColor = System.Drawing.Color.Empty;
            this.codeLabel.CustomForeColor = System.Drawing.Color.Empty;
            this.codeLabel.CustomShadowColor = System.Drawing.Color.Empty;
            this.codeLabel.Location = new System.Drawing.Point(21, 27);
            this.codeLabel.Name = "lblCode";
            this.codeLabel.PreferSystemRenderingHint = false;
            this.codeLabel.ShowToolTip = false;
            this.codeLabel.Size = new System.Drawing.Size(36, 14);
            this.codeLabel.TabIndex = 0;
            this.codeLabel.Text = "Code";
            this.codeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.codeLabel.TextAlignment = System.Drawing.StringAlignment.Near;
            this.codeLabel.TextLineAlignment = System.Drawing.StringAlignment.Center;
            // 
            // codeTextBox
            // 
            this.codeTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.codeTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.codeTextBox.BackColor = System.Drawing.Color.Transparent;
            this.codeTextBox.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.codeTextBox.ForceHideScrollbar = false;
            this.codeTextBox.Location = new System.Drawing.Point(73, 25);
            this.codeTextBox.MaxLength = 64;
            this.codeTextBox.Multiline = false;
            this.codeTextBox.Name = "txtCode";
            this.codeTextBox.PasswordChar = '\0';
            this.codeTextBox.ReadOnly = false;
            this.codeTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.codeTextBox.SelectionLength = 0;
            this.codeTextBox.SelectionStart = 0;
            this.codeTextBox.Size = new System.Drawing.Size(150, 20);
            this.codeTextBox.TabIndex = 2;
            this.codeTextBox.WatermarkText = "";
            this.codeTextBox.WordWrap = true;
            // 
            // submitButton
            // 
            this.submitButton.Checked = false;
            this.submitButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.submitButton.Group = null;
            this.submitButton.Image = null;
            this.submitButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.submitButton.ImageCheked = null;
            this.submitButton.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.submitButton.Location = new System.Drawing.Point(21, 70);
            this.submitButton.MinimumDropDownSize = new System.Drawing.Size(0, 0);
            this.submitButton.Name = "btnSubmit";
            this.submitButton.NotAllowedReasonMainButtons = null;
            this.submitButton.Size = new System.Drawing.Size(98, 25);
            this.submitButton.TabIndex = 3;
            this.submitButton.AdvancedButtonStyle = com.TalnoNor.Trading.controls.AdvancedStyle.AdvancedButtonStyle.Style_4;
            this.submitButton.Text = "Submit";
            this.submitButton.ToolStripItemGroupIndex = -1;
            this.submitButton.ToolStripItemText = "Submit";
            this.submitButton.Tooltip = null;
            this.submitButton.TooltipSubButton = null;
            this.submitButton.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Checked = false;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cancelButton.Group = null;
            this.cancelButton.Image = null;
            this.cancelButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cancelButton.ImageCheked = null;
            this.cancelButton.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.cancelButton.Location = new System.Drawing.Point(125, 70);
            this.cancelButton.MinimumDropDownSize = new System.Drawing.Size(0, 0);
            this.cancelButton.Name = "btnCancel";
            this.cancelButton.NotAllowedReasonMainButtons = null;
            this.cancelButton.Size = new System.Drawing.Size(98, 25);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.AdvancedButtonStyle = com.TalnoNor.Trading.controls.AdvancedStyle.AdvancedButtonStyle.Style_4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.ToolStripItemGroupIndex = -1;
            this.cancelButton.ToolStripItemText = "Cancel";
            this.cancelButton.Tooltip = null;
            this.cancelButton.TooltipSubButton = null;
            this.cancelButton.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // IndicatePartnerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(251, 126);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.submitButton);
            this.Controls.Add(this.codeTextBox);
            this.Controls.Add(this.codeLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "IndicatePartnerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IndicatePartnerForm";
            ((System.ComponentModel.ISupportInitialize)(this.submitButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cancelButton)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
