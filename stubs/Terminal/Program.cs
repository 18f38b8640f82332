// Stand-in for the trading terminal's host program (the terminal is not here): it loads a part by
// its type name from the .dll files beside it and does the terminal's part for it.
// Terminal.exe <type full name> [bars.csv] [Field=value ...] [--tick SIZE] [--left OFFSET] [--ptax FILE]
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using com.TalnoNor.Trading.commons.external;
using com.TradeTerminal.Trading.cache.PTAXData;
using com.TradeTerminal.Trading.commons.external;
using ExportableAttribute = com.TalnoNor.Trading.commons.external.ExportableAttribute;
using MainMenuExportableAttribute = com.TradeTerminal.Trading.commons.external.ExportableAttribute;
using Runtime.Script;
using Runtime.Script.Charts;
using TradeApi.History;
using TradeApi.Indicators;

public static class Program
{
    [STAThread]
    public static int Main(string[] args)
    {
        string directory = Path.GetDirectoryName(typeof(Program).Assembly.Location);
        Type type = Directory.GetFiles(directory, "*.dll").Select(FindType(args[0])).FirstOrDefault(found => found != null);
        if (type == null)
        {
            Console.Error.WriteLine($"{args[0]}: no such type in the .dll files of {directory}");
            return 2;
        }

        var options = new Dictionary<string, string>();
        var settings = new List<string>();
        string bars = null;
        for (int i = 1; i < args.Length; i++)
        {
            if (args[i].StartsWith("--"))
                options[args[i]] = args[++i];
            else if (args[i].Contains("="))
                settings.Add(args[i]);
            else
                bars = args[i];
        }

        if (options.TryGetValue("--ptax", out string ptax))
            PtaxDataSource.FilePath = ptax;

        object part = Activator.CreateInstance(type);
        if (part is IndicatorBuilder indicator)
            return RunIndicator(indicator, bars, settings, options);
        if (type.IsDefined(typeof(ExportableAttribute)) && part is IExternalComponent component)
            return RunPanel(component.ComponentName, component.Content, component.Populate);
        if (type.IsDefined(typeof(MainMenuExportableAttribute)) && part is IExternalComponentInMainMenu menuComponent)
            return RunPanel(menuComponent.ComponentName, menuComponent.Content, () =>
            {
                menuComponent.Populate();
                menuComponent.Localize(CultureInfo.CurrentCulture.Name);
            });
        Console.Error.WriteLine($"{args[0]}: neither an indicator nor an exported panel");
        return 2;
    }

    /// <summary>Shows the panel in a host window (its grandparent), populates it once shown, and runs until the window closes.</summary>
    private static int RunPanel(string title, Control content, Action populate)
    {
        var host = new HostForm { Text = title, Size = new Size(450, 500) };
        var frame = new Panel { Dock = DockStyle.Fill };
        frame.Controls.Add(content);
        host.Controls.Add(frame);
        host.Shown += (sender, e) => populate();
        // Mono's message loop misses the close of a hidden window, so the loop here watches the window itself.
        host.Show();
        while (!host.IsDisposed)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }
        return 0;
    }

    private static Func<string, Type> FindType(string name) => file =>
    {
        try { return Assembly.LoadFrom(file).GetType(name); }
        catch (BadImageFormatException) { return null; }
    };

    private static int RunIndicator(IndicatorBuilder indicator, string barsFile, List<string> settings, Dictionary<string, string> options)
    {
        DateTime expiration = indicator.Credentials.ExpirationDate;
        if (expiration != DateTime.MinValue && expiration < DateTime.Now)
        {
            Console.WriteLine($"{indicator.Credentials.ProjectName}: the script expired on {expiration:yyyy-MM-dd} and is refused");
            return 3;
        }

        foreach (string setting in settings)
        {
            string[] pair = setting.Split(new[] { '=' }, 2);
            FieldInfo field = indicator.GetType().GetField(pair[0]);
            if (field == null || !field.IsDefined(typeof(InputParameterAttribute)))
            {
                Console.Error.WriteLine($"{pair[0]}: no such input");
                return 2;
            }
            field.SetValue(indicator, Parse(pair[1], field.FieldType));
        }

        var bars = File.ReadLines(barsFile).Skip(1).Where(line => line.Trim() != "").Select(line => line.Split(',')).ToList();
        BarData data = indicator.HistoryDataSeries;
        var period = bars.Count < 2 ? HistoryPeriod.Day1 : (HistoryPeriod)(Time(bars[1][0]) - Time(bars[0][0])).TotalMinutes;
        data.HistoricalRequest = new TimeHistoricalRequest { Period = period };
        if (options.TryGetValue("--tick", out string tick))
            indicator.InstrumentsManager.Current.MinimalTickSize = Number(tick);

        Call(indicator.Init);
        foreach (string[] bar in bars)
        {
            data.Add(Time(bar[0]), Number(bar[1]), Number(bar[2]), Number(bar[3]), Number(bar[4]));
            Call(() => indicator.Update(TickStatus.IsBar));
        }

        indicator.ChartSource.LeftOffset = options.TryGetValue("--left", out string left) ? int.Parse(left) : data.Count - 1;
        Call(() => indicator.OnPaintChart(null, new PaintChartEventArgs()));

        var lines = indicator.Lines.Where(line => line.Visible).ToList();
        Console.WriteLine(string.Join("\t", new[] { "time", "open", "high", "low", "close" }.Concat(lines.Select(line => line.Name)).Concat(new[] { "stamps" })));
        for (int offset = data.Count - 1; offset >= 0; offset--)
        {
            var values = lines.Select(line => line.GetValue(offset)).Select(value => value == int.MaxValue ? "" : Text(value));
            var row = new[] { data.GetTimeUtc(offset).ToString("yyyy-MM-dd HH:mm"), Text(data.GetOpen(offset)), Text(data.GetHigh(offset)), Text(data.GetLow(offset)), Text(data.GetClose(offset)) };
            Console.WriteLine(string.Join("\t", row.Concat(values).Concat(new[] { string.Join(" ", indicator.BarStamps.On(offset)) })));
        }

        Call(indicator.Complete);
        return 0;
    }

    /// <summary>A script's exception is printed, and the run goes on.</summary>
    private static void Call(Action call)
    {
        try { call(); }
        catch (Exception e) { Console.Error.WriteLine($"{e.GetType().Name}: {e.Message}"); }
    }

    private static object Parse(string text, Type type)
    {
        if (type.IsEnum)
            return Enum.Parse(type, text);
        if (type == typeof(Color))
            return Color.FromName(text);
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    private static DateTime Time(string text) => DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
    private static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);
    private static string Text(double value) => value.ToString(CultureInfo.InvariantCulture);
}
