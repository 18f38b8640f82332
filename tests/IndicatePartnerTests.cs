/*
 * Checks the IndicatePartner panel by running the program with the panel name and acting once on
 * the visible form named IndicatePartnerForm. One test submits a code and expects exactly one
 * INDICATEPARTNER vendor message and a confirmation. It then repeats the submission with the
 * trading cache's connection removed and expects the failure text instead. The other test submits
 * an empty box and expects a refusal while the dialog stays visible.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using com.TalnoNor.Trading.commons.messages;
using Xunit;

public class IndicatePartnerTests
{
    private static string Run(Action<Form> act) => Terminal.Panel(form => form.Name == "IndicatePartnerForm", act, "IndicatePartner.IndicatePartnerPanel");

    /// <summary>
    /// Searches child controls at every depth and takes the first match by name.
    /// </summary>
    private static void Click(Form dialog, string button) => ((Button)dialog.Controls.Find(button, true)[0]).PerformClick();

    [Fact]
    public void A_submitted_code_reaches_the_broker_as_an_IndicatePartner_message_and_the_windows_close()
    {
        Action<Form> submit = dialog =>
        {
            dialog.Controls.Find("txtCode", true)[0].Text = "PARTNER-7";
            Click(dialog, "btnSubmit");
        };
        string output = Run(submit);
        // Assert.Single also fails if the message was sent twice.
        Assert.Single(Regex.Matches(output, "vendor message INDICATEPARTNER: PARTNER-7"));
        Assert.Contains("Information: Your message was sent.", output);

        // Without a connection to the broker the code is not sent, and the user is told so.
        var cache = ServiceLocator.GetInstance().SelectedTradingSystem.DCache;
        // The connection is restored in finally because tests share one process, so a null
        // connection would break later runs.
        cache.Connection = null;
        try { output = Run(submit); }
        finally { cache.Connection = new TradingConnection(); }
        Assert.Contains("Can't send message", output);
        Assert.DoesNotContain("Your message was sent", output);
    }

    [Fact]
    public void An_empty_code_is_refused_and_the_dialog_stays_open()
    {
        bool open = false;
        string output = Run(dialog =>
        {
            Click(dialog, "btnSubmit");
            open = dialog.Visible;
            // Cancel closes the still-open dialog so the program's run can end.
            Click(dialog, "btnCancel");
        });
        Assert.True(open);
        Assert.Contains("Empty Code", output);
        Assert.DoesNotContain("vendor message", output);
    }
}
