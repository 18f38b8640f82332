// Stand-in for the trading terminal's indicator script API (the terminal is not here): only the
// members that the parts call, each doing its work on the history that the runner feeds.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Runtime.Script;
using Runtime.Script.Charts;
using Runtime.Script.Lang;
using Runtime.Utils;
using TradeApi.Brokers;
using TradeApi.History;
using TradeApi.Indicators;
using TradeApi.Statements;

namespace Runtime.Script
{
    public enum InputType { ComboBox, NumericSimple, Color, Checkbox }

    /// <summary>Marks a field that the user (here the runner's Field=value) may set.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InputParameterAttribute : Attribute
    {
        public InputParameterAttribute(InputType type, string caption, int index) { }
    }

    public abstract class IndicatorBuilder
    {
        protected IndicatorBuilder()
        {
            Lines = new LineCollection(HistoryDataSeries);
            BarStamps = new StampCollection(HistoryDataSeries);
            ChartSource = new ChartSource(HistoryDataSeries);
        }

        public ScriptCredentials Credentials { get; } = new ScriptCredentials();
        public BarData HistoryDataSeries { get; } = new BarData();
        public LineCollection Lines { get; }
        public StampCollection BarStamps { get; }
        public ChartSource ChartSource { get; }
        public InstrumentsManager InstrumentsManager { get; } = new InstrumentsManager();
        public IndicatorsManager IndicatorsManager { get; } = new IndicatorsManager();
        public bool SeparateWindow { get; set; }

        public virtual void Init() { }
        public virtual void Update(TickStatus args) { }
        public virtual void Complete() { }
        public virtual void OnPaintChart(object sender, PaintChartEventArgs args) { }
    }
}

namespace Runtime.Script.Charts
{
    public class PaintChartEventArgs : EventArgs { }
}

namespace Runtime.Utils
{
    public class ScriptCredentials
    {
        public string Author { get; set; }
        public string Company { get; set; }
        public string Copyrights { get; set; }
        public string Description { get; set; }
        public DateTime DateOfCreation { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string Version { get; set; }
        public string Password { get; set; }
        public string ProjectName { get; set; }
    }

    public class IndicatorsManager
    {
        public BuildInIndicators BuildIn { get; } = new BuildInIndicators();
    }

    public class BuildInIndicators
    {
        /// <summary>Simple moving average: value k is the mean of bars k+shift ... k+shift+period-1.</summary>
        public BuiltInIndicator MA(BarData series, int period, MAMode mode, int shift, PriceType priceType)
        {
            return new BuiltInIndicator(offset => Enumerable.Range(offset + shift, period).Average(i => series.GetValue(priceType, i)));
        }
    }

    /// <summary>The chart's view: the runner puts its left edge on a bar offset.</summary>
    public class ChartSource
    {
        private const float BarWidth = 8;
        private readonly BarData data;

        public ChartSource(BarData data) { this.data = data; }

        public int LeftOffset { get; set; }

        public int FindWindow(IndicatorBuilder indicator) => indicator.SeparateWindow ? 1 : 0;

        public TimeValue GetTimeValue(PointF point, int window) => new TimeValue(data.GetTimeUtc(LeftOffset - (int)(point.X / BarWidth)));
    }

    public class TimeValue
    {
        public TimeValue(DateTime timeUtc) { TimeUtc = timeUtc; }
        public DateTime TimeUtc { get; }
    }
}

namespace Runtime.Script.Lang
{
    /// <summary>An indicator line: one value per bar, kept on its bar as bars are added.</summary>
    public class LineSeries
    {
        private readonly BarData data;
        private readonly List<double> values = new List<double>();

        public LineSeries(string name, BarData data) { Name = name; this.data = data; }

        public string Name { get; }
        public Color Color { get; set; }
        public int Width { get; set; }
        public LineStyle Style { get; set; }
        public bool Visible { get; set; } = true;

        public void SetValue(double value) => SetValue(value, 0);
        public void SetValue(double value, int offset) => values[Index(offset)] = value;
        public double GetValue(int offset) => values[Index(offset)];

        private int Index(int offset)
        {
            while (values.Count < data.Count)
                values.Add(0);
            return data.Index(offset);
        }
    }

    public class LineCollection : IEnumerable<LineSeries>
    {
        private readonly BarData data;
        private readonly List<LineSeries> lines = new List<LineSeries>();

        public LineCollection(BarData data) { this.data = data; }

        public int Count => lines.Count;
        public LineSeries this[int index] => lines[index];
        public LineSeries this[string name] => lines.First(line => line.Name == name);

        public void Set(string name) => lines.Add(new LineSeries(name, data));

        public IEnumerator<LineSeries> GetEnumerator() => lines.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace TradeApi.Brokers
{
    public class InstrumentsManager
    {
        public Instrument Current { get; } = new Instrument();
    }

    public class Instrument
    {
        public double MinimalTickSize { get; set; } = 0.01;
    }
}

namespace TradeApi.Statements
{
    public abstract class BarStamp
    {
        protected BarStamp(int offset) { Offset = offset; }
        public int Offset { get; }
    }

    /// <summary>The stamps of the chart, each kept on the bar it was set on.</summary>
    public class StampCollection
    {
        private readonly BarData data;
        private readonly List<(int Bar, BarStamp Stamp)> stamps = new List<(int, BarStamp)>();

        public StampCollection(BarData data) { this.data = data; }

        /// <summary>Adds a stamp on its bar; a colour stamp replaces that bar's colour stamp.</summary>
        public void Set(BarStamp stamp)
        {
            int bar = data.Index(stamp.Offset);
            if (stamp is BarStampColor)
                stamps.RemoveAll(s => s.Bar == bar && s.Stamp is BarStampColor);
            stamps.Add((bar, stamp));
        }

        /// <summary>Clears every stamp on the bars from offset <paramref name="from"/> to offset <paramref name="to"/>, both included.</summary>
        public void Remove(int from, int to) => stamps.RemoveAll(s => s.Bar >= data.Index(from) && s.Bar <= data.Index(to));

        public IEnumerable<BarStamp> On(int offset) => stamps.Where(s => s.Bar == data.Index(offset)).Select(s => s.Stamp);
    }
}

namespace TradeApi.Indicators
{
    public enum TickStatus { IsBar }
    public enum LineStyle { Solid, Dash, Dashed = Dash, DashDot, Dots }
    public enum MAMode { SMA }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class ComboboxItemAttribute : Attribute
    {
        public ComboboxItemAttribute(string text, int value) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SimpleNumericAttribute : Attribute
    {
        public SimpleNumericAttribute(double min, double max, int decimals, double step) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DisplayGroupAttribute : Attribute
    {
        public DisplayGroupAttribute(string name) { }
    }

    public class BarStampText : BarStamp
    {
        private readonly string text;
        private readonly double price;

        public BarStampText(string text, Font font, Color foreColor, Color backColor, int offset, double price) : base(offset)
        {
            this.text = text;
            this.price = price;
        }

        public override string ToString() => FormattableString.Invariant($"{text}@{price}");
    }

    public class BarStampColor : BarStamp
    {
        private readonly Color signalColor, barColor;

        public BarStampColor(Color signalColor, Color barColor, int offset) : base(offset)
        {
            this.signalColor = signalColor;
            this.barColor = barColor;
        }

        public override string ToString() => $"{signalColor.Name}/{barColor.Name}";
    }

    public class BuiltInIndicator
    {
        private readonly Func<int, double> value;

        public BuiltInIndicator(Func<int, double> value) { this.value = value; }

        public double GetValue(int line, int offset) => value(offset);
    }
}

namespace TradeApi.History
{
    public enum PriceType { High, Low, Close, Maximum = High, Minimum = Low }
    public enum HistoryPeriod { Day1 = 1440 }

    public class HistoricalRequest { }

    public class TimeHistoricalRequest : HistoricalRequest
    {
        public HistoryPeriod Period { get; set; }
    }

    /// <summary>The chart's bars; offset 0 is the newest, and a read past the oldest throws.</summary>
    public class BarData
    {
        private readonly List<(DateTime Time, double Open, double High, double Low, double Close)> bars = new List<(DateTime, double, double, double, double)>();

        public int Count => bars.Count;
        public HistoricalRequest HistoricalRequest { get; set; }

        /// <summary>The position, oldest first, of the bar at an offset (0 the newest).</summary>
        internal int Index(int offset) => Count - 1 - offset;

        public void Add(DateTime timeUtc, double open, double high, double low, double close) => bars.Add((timeUtc, open, high, low, close));

        public DateTime GetTimeUtc(int offset) => bars[Index(offset)].Time;
        public double GetOpen(int offset) => bars[Index(offset)].Open;
        public double GetHigh(int offset) => bars[Index(offset)].High;
        public double GetLow(int offset) => bars[Index(offset)].Low;
        public double GetClose(int offset) => bars[Index(offset)].Close;

        public double GetValue(PriceType type, int offset)
        {
            switch (type)
            {
                case PriceType.High: return GetHigh(offset);
                case PriceType.Low: return GetLow(offset);
                default: return GetClose(offset);
            }
        }

        /// <summary>The offset of the bar that holds the time, -1 when it is before the oldest bar.</summary>
        public int FindInterval(DateTime timeUtc)
        {
            for (int offset = 0; offset < Count; offset++)
                if (GetTimeUtc(offset) <= timeUtc)
                    return offset;
            return -1;
        }
    }
}
