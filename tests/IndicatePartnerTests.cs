using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

public class IndicatePartnerTests
{
    private static string Run(Action<Form> act) => Terminal.Panel(form => form.Name == "IndicatePartnerForm", act, "IndicatePartner.IndicatePartnerPanel");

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
