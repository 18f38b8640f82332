// Stand-in for the trading terminal's panel API, controls and broker connection (com.TalnoNor.Trading.*);
// the terminal is not here. The broker's server is a stand-in that prints each message it is sent.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using com.TalnoNor.Trading.controls.AdvancedStyle;

/// <summary>The terminal's texts: the key=value lines of every *.strings file beside the running program.</summary>
public static class Translator
{
    private static Dictionary<string, string> texts;

    public static string LocalizeMessage(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            string directory = Path.GetDirectoryName(typeof(Translator).Assembly.Location);
            foreach (string[] pair in Directory.GetFiles(directory, "*.strings").SelectMany(File.ReadLines).Select(line => line.Split(new[] { '=' }, 2)).Where(pair => pair.Length == 2))
                texts[pair[0].Trim()] = pair[1].Trim();
        }
        return texts.TryGetValue(key, out string text) ? text : key;
    }
}

namespace com.TalnoNor.Trading.controls.AdvancedStyle
{
    public enum AdvancedButtonStyle { Style_4 }
    public enum AdvancedMessageBoxIcon { Zircon }

    public class AdvancedForm : Form { }

    public class AdvancedLabel : Label
    {
        public Color CustomBackColor { get; set; }
        public Color CustomForeColor { get; set; }
        public Color CustomShadowColor { get; set; }
        public bool PreferSystemRenderingHint { get; set; }
        public bool ShowToolTip { get; set; }
        public StringAlignment TextAlignment { get; set; }
        public StringAlignment TextLineAlignment { get; set; }
    }

    public class AdvancedTextBox : TextBox
    {
        public AdvancedTextBox() { SetStyle(ControlStyles.SupportsTransparentBackColor, true); }

        public bool ForceHideScrollbar { get; set; }
        public string WatermarkText { get; set; }
    }

    public class AdvancedButton : Button, ISupportInitialize
    {
        public bool Checked { get; set; }
        public string Group { get; set; }
        public Image ImageCheked { get; set; }
        public LinkArea LinkArea { get; set; }
        public Size MinimumDropDownSize { get; set; }
        public string NotAllowedReasonMainButtons { get; set; }
        public AdvancedButtonStyle AdvancedButtonStyle { get; set; }
        public int ToolStripItemGroupIndex { get; set; }
        public string ToolStripItemText { get; set; }
        public string Tooltip { get; set; }
        public string TooltipSubButton { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace com.TalnoNor.Trading.controls.element
{
    public interface ILocalizable
    {
        void Localize();
    }

    /// <summary>The terminal's message box: the stand-in prints caption and text.</summary>
    public static class MessageDialog
    {
        public static DialogResult Show(string text, IWin32Window owner) => Show(text, "Message", MessageBoxButtons.OK, AdvancedMessageBoxIcon.Zircon, false, owner, null, false);

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, AdvancedMessageBoxIcon icon, bool topMost, IWin32Window owner, string details, bool playSound)
        {
            Console.WriteLine($"{caption}: {text}");
            return DialogResult.OK;
        }
    }
}

namespace com.TalnoNor.Trading.commons.messages
{
    public enum RequestType { INDICATEPARTNER }

    public class InformationMessageContent
    {
        public string code;
    }

    public class MessageRequest
    {
        public MessageRequest(RequestType type) { Type = type; }

        public RequestType Type { get; }
        public List<InformationMessageContent> Content { get; private set; }

        public void SetMessageContent(List<InformationMessageContent> content) => Content = content;
    }

    public class VendorMessage
    {
        public MessageRequest Request { get; private set; }

        public void SetInformationMessageBase(MessageRequest request) => Request = request;
    }

    public class ServiceLocator
    {
        private static readonly ServiceLocator instance = new ServiceLocator();

        public static ServiceLocator GetInstance() => instance;

        public TradingSystem SelectedTradingSystem { get; } = new TradingSystem();
    }

    public class TradingSystem
    {
        public DataCache DCache { get; } = new DataCache();
    }

    public class DataCache
    {
        /// <summary>Null while the terminal has no connection to the broker.</summary>
        public TradingConnection Connection { get; set; } = new TradingConnection();

        public TradingConnection GetTradingConnection() => Connection;
    }

    /// <summary>The connection to the broker's server, whose stand-in prints each message it is sent.</summary>
    public class TradingConnection
    {
        public void SendMessageToVendor(VendorMessage message)
        {
            Console.WriteLine($"vendor message {message.Request.Type}: {string.Join(", ", message.Request.Content.Select(content => content.code))}");
        }
    }
}

namespace com.TalnoNor.Trading.commons.external
{
    /// <summary>Marks a control that the terminal may load as a panel.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ExportableAttribute : Attribute { }

    public interface IExternalComponent
    {
        string ComponentName { get; }
        Control Content { get; }
        Icon IconImage { get; }
        void Populate();
    }

    public interface IPanelComponent
    {
        string PanelHeader { get; }
        Icon PanelIcon { get; }
        bool OnlySinleInstance { get; }
    }

    public interface IPanelHost
    {
        void SetWindowHiddenByUser(bool hidden);
    }

    /// <summary>The terminal's window around a panel.</summary>
    public class HostForm : Form, IPanelHost
    {
        public bool WindowHiddenByUser { get; private set; }

        public void SetWindowHiddenByUser(bool hidden) => WindowHiddenByUser = hidden;

        /// <summary>Closes the window, hidden or not: under Mono a hidden form ignores Form.Close.</summary>
        public new void Close()
        {
            if (Visible)
                base.Close();
            else
                Dispose();
        }
    }
}
