/*
 * Wraps QuaneLioContent in a UserControl marked Exportable and implementing
 * IExternalComponentInMainMenu. The constructor builds the content with the shared AppContext and
 * adds it as a child, and Populate, Localize and ThemeChanged are passed on to it. The header and
 * the component name both come from the same resource string.
 */
using System;
using System.Windows.Forms;
using com.TradeTerminal.Trading.commons.external;


namespace QuaneLio
{
	[Exportable]
	public class QuaneLioPanel : UserControl, IExternalComponentInMainMenu
	{
		private QuaneLioContent quaneLioContent;
		private System.ComponentModel.IContainer components;

		public QuaneLioPanel()
		{
			InitializeComponent();
			quaneLioContent = new QuaneLioContent(AppContext.GetInstance());
			this.Controls.Add(quaneLioContent);
			quaneLioContent.Visible = true;
		}
		
		public MainMenuItem MainMenuItem
		{
			get { return MainMenuItem.External; }
		}

		public MainMenuPosition MainMenuPosition
		{
			get { return MainMenuPosition.External; }
		}

		public MainMenuPicture MainMenuPicture => MainMenuPicture.Dropdown;

		public System.Drawing.Icon IconImage
		{
			get { return null; }
		}

		public string ComponentName
		{
			get
			{
				return ResourceStrings.GetString("Externalpanels.QuaneLio.Header");
			}
		}

		public string PanelHeader
		{
			get { return ComponentName; }
		}

		public Control Content => this;

		public void Populate()
		{
			quaneLioContent.populate();
		}

		/// <summary>
		/// newLocale is not used; the content re-reads its strings from ResourceStrings.
		/// </summary>
		public void Localize(String newLocale)
		{
			quaneLioContent.Localize();
		}

		public void ThemeChanged()
		{
			quaneLioContent.ThemeChanged();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Size = new System.Drawing.Size(410, 450);
			this.Dock = DockStyle.Fill;
		}
	}
}
