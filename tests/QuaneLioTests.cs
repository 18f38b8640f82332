/*
 * Checks the QuaneLio panel, which lists PTAX points for a chosen date. Ptax writes a file from a
 * date list; Run starts the panel, waits for a HostForm whose combo box has items, acts on it,
 * then closes the host so the run ends. Rows reads the list view's cells joined by "|", and
 * Selected reads the combo box's chosen date. The tests check the default selection, the columns
 * and number formats, and the rebuild after a new date or a reload.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using com.TalnoNor.Trading.commons.external;
using com.TradeTerminal.Trading.cache.PTAXData;
using com.TradeTerminal.Trading.util.Utils;
using QuaneLio;
using Xunit;

public class QuaneLioTests
{
    /// <summary>
    /// The position in this array sets the last digit of every value Ptax writes.
    /// </summary>
    private static readonly string[] Points = { "P1", "P2", "P3", "P4", "IndicativeRate", "ClosingDolarPrice" };

    /// <summary>A PTAX file: for each date, every point with commercial, future and spread; the spread of P2 is empty.</summary>
    private static string Ptax(params string[] dates) => Terminal.File(new[] { "date,point,commercial,future,casado" }.Concat(
        dates.SelectMany((date, day) => Points.Select((point, i) => $"{date},{point},5.{day}{i},6.{day}{i},{(i == 1 ? "" : $"1{i}.5")}"))));

    private static string[] Rows(Form host) =>
        Terminal.Find<ListView>(host).Items.Cast<ListViewItem>().Select(item => string.Join("|", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text))).ToArray();

    private static object Selected(Form host) => ((ComboItem)Terminal.Find<ComboBox>(host).SelectedItem).value;

    private static void Run(string ptax, Action<Form> act) =>
        Terminal.Panel(form => form is HostForm && Terminal.Find<ComboBox>(form).Items.Count > 0, host => { act(host); host.Close(); }, "QuaneLio.QuaneLioPanel", "--ptax", ptax);

    [Fact]
    public void The_latest_date_is_selected_and_its_rows_show_the_file_values()
    {
        string[] columns = null, rows = null;
        object selected = null;
        Run(Ptax("2026-12-01", "2026-12-02"), host =>
        {
            columns = Terminal.Find<ListView>(host).Columns.Cast<ColumnHeader>().Select(column => column.Text).ToArray();
            (rows, selected) = (Rows(host), Selected(host));
        });
        Assert.Equal(new DateTime(2026, 12, 2), selected);
        Assert.Equal(new[] { "Name", "Commercial", "Future", "Spread" }, columns);
        // Values show two decimals, and P2's empty spread shows as N/A. IndicativeRate is listed
        // as PTAX with no spread, and ClosingDolarPrice shows only its commercial value.
        Assert.Equal(new[] { "P1|5.10|6.10|10.50", "P2|5.11|6.11|N/A", "P3|5.12|6.12|12.50", "P4|5.13|6.13|13.50", "PTAX|5.14|6.14|", "ClosingDolarPrice|5.15||" }, rows);
    }

    [Fact]
    public void Another_date_rebuilds_the_rows_and_ReInitialize_reloads_without_the_old_dates()
    {
        string[] before = null, after = null;
        object[] dates = null;
        Run(Ptax("2026-12-01", "2026-12-02"), host =>
        {
            // Index 0 is the earliest date, 1 December, whose day index 0 gives 5.00.
            Terminal.Find<ComboBox>(host).SelectedIndex = 0;
            before = Rows(host);
            // The new file replaces 1 December with 3 December; ReInitialize must read it from
            // scratch.
            PtaxDataSource.FilePath = Ptax("2026-12-02", "2026-12-03");
            Terminal.Find<QuaneLioContent>(host).ReInitialize();
            dates = Terminal.Find<ComboBox>(host).Items.Cast<ComboItem>().Select(item => item.value).ToArray();
            after = Rows(host);
        });
        Assert.Equal("P1|5.00|6.00|10.50", before[0]);
        Assert.Equal(new object[] { new DateTime(2026, 12, 2), new DateTime(2026, 12, 3) }, dates);
        // 5.10 is day index 1 of the new file, 3 December, so the latest date is selected again
        // after the reload.
        Assert.Equal("P1|5.10|6.10|10.50", after[0]);
    }
}
