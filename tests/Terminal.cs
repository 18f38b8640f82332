using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The runner's output and the panels' windows are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs Terminal.exe's Main as the README's commands do.</summary>
static class Terminal
{
    /// <summary>Two days of 15-minute bars: three on 1 December, three on 2 December.</summary>
    public static readonly string[] TwoDays =
    {
        "2026-12-01 10:00,10,12,9,11", "2026-12-01 10:15,11,13,10,12", "2026-12-01 10:30,12,12.5,8,9",
        "2026-12-02 10:00,9.5,10,9,9.8", "2026-12-02 10:15,9.8,11,9.5,10.5", "2026-12-02 10:30,10.5,10.7,8.5,9",
    };

    /// <summary>Writes a bars file (time,open,high,low,close) and gives its path.</summary>
    public static string Bars(IEnumerable<string> rows) => File(new[] { "time,open,high,low,close" }.Concat(rows));

    public static string File(IEnumerable<string> lines)
    {
        string path = Path.GetTempFileName();
        System.IO.File.WriteAllLines(path, lines);
        return path;
    }

    /// <summary>What Main printed, with the exit code.</summary>
    public static (int Code, string Output) Main(params string[] args)
    {
        var output = new StringWriter();
        TextWriter saved = Console.Out;
        Console.SetOut(output);
        try { return (Program.Main(args), output.ToString()); }
        finally { Console.SetOut(saved); }
    }

    /// <summary>The rows that an indicator's run printed, oldest first, each keyed by the header's columns.</summary>
    public static List<Dictionary<string, string>> Rows(params string[] args)
    {
        var (code, output) = Main(args);
        Assert.True(code == 0, output);
        string[][] lines = output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line => line.TrimEnd('\r').Split('\t')).ToArray();
        return lines.Skip(1).Select(cells => lines[0].Zip(cells, (name, cell) => (name, cell)).ToDictionary(p => p.name, p => p.cell)).ToList();
    }

    /// <summary>Runs a panel as the README does and acts once on the first shown form that matches; gives what was printed.</summary>
    public static string Panel(Func<Form, bool> match, Action<Form> act, params string[] args)
    {
        // A timer, not Application.Idle: its ticks also wake the window's loop once a window closes.
        using (var timer = new Timer { Interval = 50 })
        {
            bool acted = false;
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(open => open.Visible && match(open));
                if (form == null || acted)
                    return;
                acted = true;
                act(form);
            };
            timer.Start();
            var (code, output) = Main(args);
            Assert.Equal(0, code);
            return output;
        }
    }

    public static T Find<T>(Control root) where T : Control => root as T ?? root.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(found => found != null);
}
