using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

public class IndicatePartnerTests
{
    /// <summary>Opens the panel as the README does, and acts on its dialog once it shows; gives what was printed.</summary>
    private static string Run(Action<Form> act)
    {
        // A timer, not Application.Idle: its ticks also wake the window's loop once the dialog closes.
        using (var timer = new Timer { Interval = 50 })
        {
            bool acted = false;
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Name == "IndicatePartnerForm" && form.Visible);
                if (dialog == null || acted)
                    return;
                acted = true;
                act(dialog);
            };
            timer.Start();
            var (code, output) = Terminal.Main("IndicatePartner.IndicatePartnerPanel");
            Assert.Equal(0, code);
            return output;
        }
    }

    private static void Click(Form dialog, string button) => ((Button)dialog.Controls.Find(button, true)[0]).PerformClick();

    [Fact]
    public void A_submitted_code_reaches_the_broker_as_an_IndicatePartner_message_and_the_windows_close()
    {
        string output = Run(dialog =>
        {
            dialog.Controls.Find("txtCode", true)[0].Text = "PARTNER-7";
            Click(dialog, "btnSubmit");
        });
        Assert.Single(Regex.Matches(output, "vendor message INDICATEPARTNER: PARTNER-7"));
        Assert.Contains("Information: Your message was sent.", output);
    }

    [Fact]
    public void An_empty_code_is_refused_and_the_dialog_stays_open()
    {
        bool open = false;
        string output = Run(dialog =>
        {
            Click(dialog, "btnSubmit");
            open = dialog.Visible;
            Click(dialog, "btnCancel");
        });
        Assert.True(open);
        Assert.Contains("Empty Code", output);
        Assert.DoesNotContain("vendor message", output);
    }
}
