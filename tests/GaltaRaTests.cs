/*
 * Checks the GaltaRa indicator and the PTAX cache that feeds it. The first test runs the indicator
 * through Terminal.Rows with a PTAX file and checks the level columns of every row and the labels
 * on one bar. It then drives an instance by hand (Init, paint, UpdateLine, Refresh, paint, new
 * bar) to see when labels appear and where they move. The second test attaches a Recorder to
 * QuaneLioDataIndicatorsCache and checks which lines and how many refreshes the cache delivers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaneLioDataIndicator;
using Runtime.Script.Charts;
using TradeApi.Indicators;
using Xunit;

public class GaltaRaTests
{
    [Fact]
    public void Every_bar_holds_the_PTAX_levels_and_the_left_edge_bar_labels_each_supplied_line()
    {
        string ptax = Terminal.File(new[]
        {
            "date,point,commercial,future,casado",
            "2026-12-01,P1,5.1,5.2,", "2026-12-01,P2,5.3,5.25,", "2026-12-01,P3,5.05,5.22,", "2026-12-01,P4,5.2,5.21,", "2026-12-01,IndicativeRate,5.15,,",
            "2026-12-02,P1,5.4,5.41,", "2026-12-02,P2,5.4,5.42,", "2026-12-02,P3,5.4,5.43,", "2026-12-02,P4,5.4,5.44,", "2026-12-02,IndicativeRate,5.4,5.45,",
        });
        var rows = Terminal.Rows("GaltaRa.GaltaRa", Terminal.Bars(Terminal.TwoDays), "--left", "2", "--ptax", ptax);
        // Skip(5) passes the first five columns. The previous-day levels come from 1 December's
        // commercial values (5.1, 5.3, 5.05, 5.2), giving max 5.3 and min 5.05. The current
        // futures come from 2 December, P1 to P4 being 5.41 to 5.44 and IndicativeRate 5.45.
        Assert.All(rows, row => Assert.Equal(new[] { "5.3", "5.05", "0", "5.41", "5.42", "5.43", "5.44", "5.45" }, row.Values.Skip(5).Take(8)));
        // With six bars and "--left 2", the labelled bar is two places before the newest, index 3.
        // The level holding 0 gets no label.
        Assert.Equal("Max. previous@5.3 Min. previous@5.05 Futuro P1 current@5.41 Futuro P2 current@5.42 Futuro P3 current@5.43 Futuro P4 current@5.44 PTAX fut. current@5.45",
            rows[3]["stamps"]);
        Assert.All(rows.Where((row, i) => i != 3), row => Assert.Equal("", row["stamps"]));

        // A value that the cache sends after a paint is labelled on the next paint, without a scroll.
        com.TradeTerminal.Trading.cache.PTAXData.PtaxDataSource.FilePath = Terminal.File(new[] { "date,point,commercial,future,casado" });
        var indicator = new GaltaRa.GaltaRa();
        indicator.HistoryDataSeries.Add(new DateTime(2026, 12, 2, 10, 0, 0), 9.5, 10, 9, 9.8);
        indicator.Init();
        indicator.OnPaintChart(null, new PaintChartEventArgs());
        // The value arrives after the first paint has run, so only the second paint can show it.
        indicator.UpdateLine(QuaneLioLineType.PTAX_CURRENT, 5.45);
        indicator.Refresh();
        indicator.OnPaintChart(null, new PaintChartEventArgs());
        // Offset 0 is the newest bar.
        Assert.Equal("PTAX fut. current@5.45", string.Join(" ", indicator.BarStamps.On(0)));
        // A new bar moves the labels to it, and none stays on the bar before.
        indicator.HistoryDataSeries.Add(new DateTime(2026, 12, 2, 10, 15, 0), 9.8, 11, 9.5, 10.5);
        indicator.Update(TickStatus.IsBar);
        indicator.OnPaintChart(null, new PaintChartEventArgs());
        indicator.Complete();
        // After the new bar, offset 0 is that bar and offset 1 the one before, which must now be
        // empty.
        Assert.Equal(("PTAX fut. current@5.45", ""), (string.Join(" ", indicator.BarStamps.On(0)), string.Join(" ", indicator.BarStamps.On(1))));
    }

    /// <summary>
    /// Keeps the last value per line type, so a repeated line overwrites, and counts Refresh calls.
    /// </summary>
    private class Recorder : IQuaneLioIndicator
    {
        public readonly Dictionary<QuaneLioLineType, double> Lines = new Dictionary<QuaneLioLineType, double>();
        public int Refreshes;

        public void UpdateLine(QuaneLioLineType lineType, double value) => Lines[lineType] = value;
        public void Refresh() => Refreshes++;
    }

    [Fact]
    public void The_cache_sends_no_level_that_the_data_lacks()
    {
        // P2 has no future and P3 and P4 are absent, so neither may produce a line.
        com.TradeTerminal.Trading.cache.PTAXData.PtaxDataSource.FilePath = Terminal.File(new[]
        {
            "date,point,commercial,future,casado", "2026-12-02,P1,5.4,5.41,", "2026-12-02,P2,5.4,,", "2026-12-02,IndicativeRate,5.4,5.45,",
        });
        var recorder = new Recorder();
        QuaneLioDataIndicatorsCache.AttachIndicator(recorder);
        // Detaching straight away shows that the lines and the refresh were delivered during
        // AttachIndicator itself.
        QuaneLioDataIndicatorsCache.DetachIndicator(recorder);
        Assert.Equal(new Dictionary<QuaneLioLineType, double> { [QuaneLioLineType.P1_FUTURE_CURRENT] = 5.41, [QuaneLioLineType.PTAX_CURRENT] = 5.45 }, recorder.Lines);
        // One refresh covers the whole batch of lines, not one per line.
        Assert.Equal(1, recorder.Refreshes);
    }
}
