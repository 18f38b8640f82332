// Stand-in for the trading terminal's main-menu panel API, table controls and PTAX feed
// (com.TradeTerminal.Trading.*); the terminal is not here. The PTAX feed reads a CSV file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using com.TradeTerminal.Trading.util;

/// <summary>The terminal's application; the panels only hand it on.</summary>
public class AppContext
{
    private static readonly AppContext instance = new AppContext();

    public static AppContext GetInstance() => instance;
}

public static class ResourceStrings
{
    public static string GetString(string key) => Translator.LocalizeMessage(key);
}

namespace com.TradeTerminal.Trading.commons.external
{
    /// <summary>Marks a control that the terminal may load as a panel.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ExportableAttribute : Attribute { }

    public enum MainMenuItem { External }
    public enum MainMenuPosition { External }
    public enum MainMenuPicture { Dropdown }

    public interface IExternalComponentInMainMenu
    {
        MainMenuItem MainMenuItem { get; }
        MainMenuPosition MainMenuPosition { get; }
        MainMenuPicture MainMenuPicture { get; }
        Icon IconImage { get; }
        string ComponentName { get; }
        string PanelHeader { get; }
        Control Content { get; }
        void Populate();
        void Localize(string newLocale);
        void ThemeChanged();
    }
}

namespace com.TradeTerminal.Trading.controls.AdvancedStyle
{
    public class AdvancedComboBox : ComboBox
    {
        public AdvancedComboBox() { DropDownStyle = ComboBoxStyle.DropDownList; }
    }
}

namespace com.TradeTerminal.Trading.util
{
    public enum ColumnAlignment { ALIGN_LEFT }
    public enum ColumnFormat { STRING }

    public class Instrument { }

    public class QuickTableComparingType
    {
        public static readonly QuickTableComparingType Double = new QuickTableComparingType();
    }

    public class ColumnParams
    {
        public ColumnParams(string name, int width, ColumnAlignment alignment, bool hidden, bool sortable, bool editable, bool fixedWidth, bool total,
            int minWidth, int maxWidth, ColumnFormat format, bool visible)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public interface IIdentifiable
    {
        string ItemId { get; }
    }

    public interface ITableItemListener { }

    /// <summary>A row of an ItemTable; it also gives the table its columns.</summary>
    public interface ITableItem
    {
        int ColumnCount();
        ColumnParams GetColumnParams(int column);
        string getColumnLabel(int column, out object value);
    }

    public abstract class TableItemBase
    {
        protected TableItemBase(object tag) { }

        public virtual QuickTableComparingType GetDataType(int columnIndex) => QuickTableComparingType.Double;
    }

    public static class NumberFormatter
    {
        public static string Format(double value, int decimals) => value.ToString("F" + decimals, CultureInfo.CurrentCulture);
    }
}

namespace com.TradeTerminal.Trading.util.Utils
{
    /// <summary>A panel's content: a form shown inside the panel's control. Disposing it calls destroy.</summary>
    public class PanelBase : Form
    {
        protected ItemTable qtable;

        public PanelBase(AppContext app) { }

        public bool IsEmbedded { get; set; }
        public virtual string PanelHeader => Text;

        public virtual void jbInit() { }
        public virtual void populate() { }
        public virtual void destroy() { }
        public virtual void ReInitialize() { }
        public virtual void Localize() { }
        public virtual void ThemeChanged() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                destroy();
            base.Dispose(disposing);
        }
    }

    public class TableRow
    {
        public TableRow(ITableItem item) { Item = item; }

        public ITableItem Item { get; private set; }

        public void SetItem(ITableItem item) => Item = item;
    }

    /// <summary>A grid of rows whose cells are the items' column labels; the status message shows while it has no rows.</summary>
    public class ItemTable : ListView
    {
        private readonly List<TableRow> rows = new List<TableRow>();
        private string statusMessage;

        public ItemTable()
        {
            View = View.Details;
            FullRowSelect = true;
        }

        public bool AllowActions { get; set; }
        public bool AllowTotal { get; set; }

        public string StatusMessage
        {
            get => statusMessage;
            set { statusMessage = value; RefreshTable(); }
        }

        public void SetModel(ITableItem model, PanelBase panel)
        {
            Columns.Clear();
            for (int i = 0; i < model.ColumnCount(); i++)
                Columns.Add(model.GetColumnParams(i).Name, 100);
        }

        public List<TableRow> GetRows() => rows;

        public void AddItem(ITableItem item)
        {
            rows.Add(new TableRow(item));
            RefreshTable();
        }

        public void ClearTable()
        {
            rows.Clear();
            RefreshTable();
        }

        public void RefreshTable()
        {
            BeginUpdate();
            Items.Clear();
            if (rows.Count == 0 && !string.IsNullOrEmpty(statusMessage))
                Items.Add(statusMessage);
            foreach (TableRow row in rows)
                Items.Add(new ListViewItem(Enumerable.Range(0, Columns.Count).Select(column => row.Item.getColumnLabel(column, out _)).ToArray()));
            EndUpdate();
        }
    }

    /// <summary>A combo box entry: shows its text and holds its value.</summary>
    public class ComboItem
    {
        private readonly string text;
        public object value;

        public ComboItem(string text, object value)
        {
            this.text = text;
            this.value = value;
        }

        public override string ToString() => text;
    }

    public static class UiHelper
    {
        public static void SelectInComboBox(ComboBox comboBox, object value)
        {
            ComboItem item = comboBox.Items.OfType<ComboItem>().FirstOrDefault(entry => Equals(entry.value, value));
            if (item != null)
                comboBox.SelectedItem = item;
        }
    }

    public class TooltipHelper
    {
        private static readonly TooltipHelper instance = new TooltipHelper();
        private readonly ToolTip toolTip = new ToolTip();

        public static TooltipHelper GetInstance() => instance;

        public void SetToolTip(Control control, string text, bool isBalloon, bool showAlways) => toolTip.SetToolTip(control, text);
    }

    public class ArrayListCustom : ArrayList { }
}

namespace com.TradeTerminal.Trading.cache.PTAXData
{
    /// <summary>The PTAX points, in the order of the panel's rows.</summary>
    public enum PointType { NoType, P1, P2, P3, P4, IndicativeRate, ClosingDolarPrice }

    public class PtaxRecord
    {
        public DateTime Date { get; set; }
    }

    public class PtaxPointValues
    {
        public double Commercial { get; set; }
        public double Future { get; set; }
        public double? Casado { get; set; }
    }

    /// <summary>Stand-in for the terminal's PTAX feed: reads the CSV file date,point,commercial,future,casado.</summary>
    public class PtaxDataSource : IDisposable
    {
        /// <summary>The data file; the runner's --ptax sets it.</summary>
        public static string FilePath { get; set; } = Path.Combine(Path.GetDirectoryName(typeof(PtaxDataSource).Assembly.Location), "ptax.csv");

        private Action<List<PtaxRecord>> dataLoaded;
        private Action tableUpdated;

        public Dictionary<DateTime, Dictionary<PointType, PtaxPointValues>> DataCache { get; } = new Dictionary<DateTime, Dictionary<PointType, PtaxPointValues>>();
        public Instrument Instrument { get; } = new Instrument();

        public void Populate()
        {
            foreach (string[] fields in File.ReadLines(FilePath).Skip(1).Where(line => line.Trim() != "").Select(line => line.Split(',')))
            {
                DateTime date = DateTime.Parse(fields[0], CultureInfo.InvariantCulture);
                if (!DataCache.TryGetValue(date, out Dictionary<PointType, PtaxPointValues> points))
                    DataCache[date] = points = new Dictionary<PointType, PtaxPointValues>();
                points[(PointType)Enum.Parse(typeof(PointType), fields[1])] = new PtaxPointValues
                {
                    Commercial = Number(fields[2]) ?? double.NaN,
                    Future = Number(fields[3]) ?? double.NaN,
                    Casado = Number(fields[4]),
                };
            }
            dataLoaded?.Invoke(DataCache.Keys.OrderBy(date => date).Select(date => new PtaxRecord { Date = date }).ToList());
        }

        public void Recalculate() => tableUpdated?.Invoke();

        public void ClearCache() => DataCache.Clear();

        public double GetCommercialValue(DateTime date, PointType type) => Values(date, type)?.Commercial ?? double.NaN;
        public double GetFutureValue(DateTime date, PointType type) => Values(date, type)?.Future ?? double.NaN;
        public double? GetCasadoValue(DateTime date, PointType type) => Values(date, type)?.Casado;

        public void SubscribeDataLoaded(Action<List<PtaxRecord>> handler) => dataLoaded += handler;
        public void UnsubscribeDataLoaded(Action<List<PtaxRecord>> handler) => dataLoaded -= handler;
        public void SubscribeTableUpdated(Action handler) => tableUpdated += handler;
        public void UnsubscribeTableUpdated(Action handler) => tableUpdated -= handler;

        public void Dispose()
        {
            dataLoaded = null;
            tableUpdated = null;
            DataCache.Clear();
        }

        private PtaxPointValues Values(DateTime date, PointType type) =>
            DataCache.TryGetValue(date, out Dictionary<PointType, PtaxPointValues> points) && points.TryGetValue(type, out PtaxPointValues values) ? values : null;

        private static double? Number(string text) => text.Trim() == "" ? (double?)null : double.Parse(text, CultureInfo.InvariantCulture);
    }
}
