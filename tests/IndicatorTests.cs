/*
 * Tests three indicators by running each through Terminal.Rows on small bar files, passing inputs
 * as "Name=value", and reading its printed columns. ContaBarras numbers bars within a day and
 * stamps them; Decision_Points draws day lines; elsaNor computes an eight-close average and flips
 * between an up and a down line. A few tests also build an indicator directly and compare its
 * stamps with the printed run.
 */
using System;
using System.Linq;
using Xunit;

public class ContaBarrasTests
{
    [Fact]
    public void Each_bar_but_the_oldest_is_stamped_with_its_number_in_the_day_above_its_high()
    {
        var rows = Terminal.Rows("ContaBarras.ContaBarras", Terminal.Bars(Terminal.TwoDays));
        // Numbers restart at 1 on 2 December. Each label sits 0.1 above the high, so the 13 high
        // gives 13.1.
        Assert.Equal(new[] { "", "2@13.1", "3@12.6", "1@10.1", "2@11.1", "3@10.8" }, rows.Select(row => row["stamps"]));

        // A first update that finds the whole history loaded numbers every bar the same way.
        var indicator = new ContaBarras.ContaBarras();
        foreach (string[] bar in Terminal.TwoDays.Select(row => row.Split(',')))
            indicator.HistoryDataSeries.Add(DateTime.Parse(bar[0]), double.Parse(bar[1]), double.Parse(bar[2]), double.Parse(bar[3]), double.Parse(bar[4]));
        indicator.Init();
        indicator.Update(TradeApi.Indicators.TickStatus.IsBar);
        // Offsets count back from the newest bar, so reversing 0 to 5 lines them up with the rows,
        // oldest first.
        Assert.Equal(rows.Select(row => row["stamps"]), Enumerable.Range(0, 6).Reverse().Select(offset => string.Join(" ", indicator.BarStamps.On(offset))));
    }

    [Fact]
    public void Modo_keeps_odd_or_even_numbers_and_Local_puts_the_label_below_the_low()
    {
        var odd = Terminal.Rows("ContaBarras.ContaBarras", Terminal.Bars(Terminal.TwoDays), "Modo=1", "Local=1", "Dist=5", "--tick", "0.5");
        // The label distance is Dist times the tick: 5 × 0.5 = 2.5 below the low, so a low of 8
        // gives 5.5. Bar 2 is dropped as even.
        Assert.Equal(new[] { "", "", "3@5.5", "1@6.5", "", "3@6" }, odd.Select(row => row["stamps"]));
        var even = Terminal.Rows("ContaBarras.ContaBarras", Terminal.Bars(Terminal.TwoDays), "Modo=2");
        Assert.Equal(new[] { "", "2@13.1", "", "", "2@11.1", "" }, even.Select(row => row["stamps"]));
    }

    [Fact]
    public void Dias_stamps_only_the_last_days_counted_from_today()
    {
        DateTime today = DateTime.Now.Date;
        // i / 2 gives two bars per day on today minus 2, today minus 1 and today, at 00:00 and
        // 01:00.
        var bars = Enumerable.Range(0, 6).Select(i => $"{today.AddDays(i / 2 - 2):yyyy-MM-dd} 0{i % 2}:00,10,12,9,11");
        var rows = Terminal.Rows("ContaBarras.ContaBarras", Terminal.Bars(bars), "Dias=2");
        // With Dias=2, only the last two days are stamped, so the two bars of the earliest day
        // stay blank.
        Assert.Equal(new[] { "", "", "1@12.1", "2@12.1", "1@12.1", "2@12.1" }, rows.Select(row => row["stamps"]));
    }
}

public class DecisionPointsTests
{
    [Fact]
    public void Day_lines_hold_the_open_previous_close_and_extremes_with_a_gap_on_the_previous_day()
    {
        var rows = Terminal.Rows("Decision_Points.Decision_Points", Terminal.Bars(Terminal.TwoDays), "i_MosEvoDia=true");
        var today = rows.Skip(3).ToList();
        // On 2 December, DayOpen is its first open 9.5 and DayClose is 1 December's last close 9.
        // DayHigh and DayLow hold the full day's 11 and 8.5 on every bar.
        Assert.All(today, row => Assert.Equal(("9.5", "9", "11", "8.5"), (row["DayOpen"], row["DayClose"], row["DayHigh"], row["DayLow"])));
        // High and Low run with the day: the bar highs 10, 11, 10.7 give 10, 11, 11.
        Assert.Equal(new[] { "10", "11", "11" }, today.Select(row => row["High"]));
        Assert.Equal(new[] { "9", "9", "8.5" }, today.Select(row => row["Low"]));
        // The last bar of the earlier day is blank in every day line.
        Assert.Equal(("", "", "", ""), (rows[2]["DayOpen"], rows[2]["DayClose"], rows[2]["DayHigh"], rows[2]["DayLow"]));
        // 1 December's extremes: highs 12, 13, 12.5 give 13, and lows 9, 10, 8 give 8.
        Assert.Equal(("13", "8"), (rows[0]["DayHigh"], rows[1]["DayLow"]));
    }

    [Fact]
    public void Inputs_hide_their_lines_and_the_running_lines_need_i_MosEvoDia()
    {
        var row = Terminal.Rows("Decision_Points.Decision_Points", Terminal.Bars(Terminal.TwoDays), "i_MosPreAbe=false", "i_MosPreFec=false")[0];
        // The columns between the first five and the last hold only DayHigh and DayLow, so the
        // hidden lines and the running High and Low are all absent.
        Assert.Equal(new[] { "DayHigh", "DayLow" }, row.Keys.Skip(5).Take(row.Count - 6));
    }
}

public class ElsaNorTests
{
    /// <summary>After the day before, bars inside 99-101 seed the lines and flip up; the eleventh breaks out and flips down.</summary>
    private static readonly string[] Bars =
    {
        "10:00,100,101,99,100", "10:15,100,101,99,100.5", "10:30,100.5,101,99,100", "10:45,100,101,99,99.5",
        "11:00,99.5,101,99,100", "11:15,100,101,99,100.5", "11:30,100.5,101,99,100", "11:45,100,101,99,100",
        "12:00,100,101,99,100", "12:15,100,101,99,100.5", "12:30,100.5,101,97,98", "12:45,98,100,97.5,100",
    };

    /// <summary>
    /// One bar on 30 November, twelve on 1 December and one on 2 December make fourteen rows.
    /// </summary>
    private static readonly string File = Terminal.Bars(new[] { "2026-11-30 15:00,100,101,99,100" }
        .Concat(Bars.Select(bar => "2026-12-01 " + bar)).Concat(new[] { "2026-12-02 10:00,100,102,99,101.5" }));

    [Fact]
    public void Media_is_the_average_of_the_eight_closes_before_and_each_bar_gets_its_colours()
    {
        var rows = Terminal.Rows("elsaNor.elsaNor", File);
        // The average covers the eight closes before the bar, across the day change; row 7 has
        // only seven before it, so it gives 0. Row 12 uses rows 4 to 11: 798.5 / 8 = 99.8125.
        Assert.Equal(new[] { "0", "100.0625", "100.0625", "100.0625", "100.0625", "99.8125" }, rows.Skip(7).Take(6).Select(row => row["Média"]));
        Assert.Equal("", rows[0]["stamps"]);
        Assert.All(rows.Skip(1).Take(10), row => Assert.StartsWith("White/", row["stamps"]));
        // Row 11 is the breakout bar, whose low of 97 falls below 99.
        Assert.Equal("Red/Red", rows[11]["stamps"]);
    }

    [Fact]
    public void Mode_flips_when_price_crosses_the_active_line_and_the_breakout_holds_until_the_next_day()
    {
        var rows = Terminal.Rows("elsaNor.elsaNor", File);
        // After the breakout on row 11, the down line holds 101 through the end of 1 December. Row
        // 13, on 2 December, flips back up.
        Assert.Equal(new[] { ("101", "99"), ("99", "0"), ("99", "0"), ("0", "101"), ("0", "101"), ("98.5625", "0") }, rows.Skip(8).Select(row => (row["Alta"], row["Baixa"])));
        Assert.Equal(new[] { "Red/Green", "White/Green" }, rows.Skip(12).Select(row => row["stamps"]));
    }
}
