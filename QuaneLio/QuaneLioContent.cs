/*
 * Shows PTAX figures in a date combo box above an item table, with one row per PointType for the
 * chosen date. A PtaxDataSource is created after the controls and reports back through two
 * callbacks. The loaded callback rebuilds the date list and selects the newest date. The
 * table-updated callback copies commercial, casado and future values into the existing rows.
 * Changing the date rebuilds the rows in recreate, which asks the source to recalculate; destroy
 * removes both subscriptions before disposing the source.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.TradeTerminal.Trading.cache.PTAXData;
using com.TradeTerminal.Trading.controls.AdvancedStyle;
using com.TradeTerminal.Trading.util.Utils;
using Items;

namespace QuaneLio
{
	public class QuaneLioContent : PanelBase
	{
		private Panel topPanel;
		private AdvancedComboBox comboBox;
		private PtaxDataSource _ptaxData;
		private DateTime? latestDate;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Null when nothing is selected or when the selected ComboItem does not carry a DateTime.
		/// </summary>
		private DateTime? SelectedDate => (comboBox.SelectedItem is ComboItem item && item.value is DateTime dateTime) ? dateTime : (DateTime?)null;
		public override string PanelHeader
		{
			get { return ResourceStrings.GetString("Externalpanels.QuaneLio.Header"); }
		}

		public QuaneLioContent(AppContext app)
			: base(app)
		{
			InitializeComponent();
			jbInit();
			_ptaxData = new PtaxDataSource();
			_ptaxData.SubscribeDataLoaded(PTAXDataLoaded);
			_ptaxData.SubscribeTableUpdated(onPTAXTableUpdated);
		}

		public override void jbInit()
		{
			topPanel = new Panel
			{
				Dock = DockStyle.Top,
				Height = 26
			};
			comboBox = new AdvancedComboBox()
			{
				Location = new System.Drawing.Point(0, 0),
				Width = 100
			};
			comboBox.SelectedIndexChanged += comboBox_SelectedIndexChanged;

			topPanel.Controls.Add(comboBox);

			qtable = new ItemTable
			{
				Dock = DockStyle.Fill
			};
			// A NoType item with no instrument is passed as the table's model; no data row uses
			// NoType.
			qtable.SetModel(new PtaxItem(PointType.NoType, null), this);

			qtable.AllowActions = true;
			qtable.AllowTotal = false;

			// qtable is added before topPanel because WinForms docks the last-added control first,
			// so the panel takes the top 26 pixels and the table fills the rest.
			this.Controls.Add(qtable);
			this.Controls.Add(topPanel);
		}

		public override void populate()
		{
			base.populate();
			_ptaxData.Populate();
			loadComboBoxDates();
		}

		public override void destroy()
		{
			comboBox.SelectedIndexChanged -= comboBox_SelectedIndexChanged;

			_ptaxData.UnsubscribeDataLoaded(PTAXDataLoaded);
			_ptaxData.UnsubscribeTableUpdated(onPTAXTableUpdated);

			_ptaxData.Dispose();
			base.destroy();
		}

		public override void ReInitialize()
		{
			base.ReInitialize();

			qtable.ClearTable();
			comboBox.Items.Clear();

			_ptaxData.ClearCache();

			_ptaxData.Populate();
			loadComboBoxDates();
		}

		public override void Localize()
		{
			base.Localize();

			if (comboBox != null)
				TooltipHelper.GetInstance().SetToolTip(comboBox, ResourceStrings.GetString("Externalpanels.QuaneLio.Combobox.Tooltip"), false, false);
		}

		/// <summary>
		/// The date list and latestDate are rebuilt from scratch on every load. With loads of
		/// {1 Mar, 3 Mar} and then {2 Mar}, 2 Mar is selected.
		/// </summary>
		private void PTAXDataLoaded(List<PtaxRecord> pTAXDataList)
		{
			comboBox.Items.Clear();
			comboBox.SelectedItem = null;
			latestDate = null;

			for (int i = 0; i < pTAXDataList.Count; i++)
			{
				comboBox.Items.Add(new ComboItem(pTAXDataList[i].Date.ToShortDateString(), pTAXDataList[i].Date));

				// Keeps the maximum date whatever the list order: for 1 Mar, 5 Mar, 3 Mar it ends
				// at 5 Mar.
				if (latestDate == null || !latestDate.HasValue)
					latestDate = pTAXDataList[i].Date;
				else if (latestDate.Value < pTAXDataList[i].Date)
					latestDate = pTAXDataList[i].Date;
			}

			loadComboBoxDates();
		}

		private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			recreate();
		}

		private void onPTAXTableUpdated()
		{
			// Only rows already built by recreate are updated; with no date selected, nothing
			// changes.
			DateTime? selectedDate = SelectedDate;

			if (selectedDate != null)
			{
				for (int i = 0; i < qtable.GetRows().Count; i++)
				{
					if (qtable.GetRows()[i].Item is PtaxItem item)
					{
						item.SetValues(
							_ptaxData.GetCommercialValue(selectedDate.Value, item.DataType),
							_ptaxData.GetCasadoValue(selectedDate.Value, item.DataType),
							_ptaxData.GetFutureValue(selectedDate.Value, item.DataType));

						qtable.GetRows()[i].SetItem(item);
					}
				}

				qtable.RefreshTable();
			}
		}

		private bool contains(ArrayListCustom items, DateTime dateTime)
		{
			for(int i = 0; i < items.Count; i++)
			{
				if (items[i] is ComboItem item)
				{
					if (item.value is DateTime holder)
					{
						if (holder == dateTime)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		private void recreate()
		{
			qtable.ClearTable();
			DateTime? selectedDate = SelectedDate;

			// Rows are built only when the cache holds a non-empty entry for the date; otherwise
			// the table stays empty and shows the calculating message.
			if (selectedDate != null && _ptaxData.DataCache.TryGetValue(selectedDate.Value, out Dictionary<PointType, PtaxPointValues> data) && data.Count > 0)
			{
				foreach (Enum item in Enum.GetValues(typeof(PointType)))
				{
					if (item is PointType type)
					{
						if (type == PointType.NoType)
							continue;
						else
						{
							PtaxItem fData = new PtaxItem(type, _ptaxData.Instrument);
							// Only the commercial value is filled here, so the casado and future
							// cells stay blank as NaN until a table update sets them.
							fData.SetValues(_ptaxData.GetCommercialValue(selectedDate.Value, type), double.NaN, double.NaN);

							qtable.AddItem(fData);
						}
					}
				}

				_ptaxData.Recalculate();
				return;
			}

			qtable.StatusMessage = ResourceStrings.GetString("Externalpanels.QuaneLio.Item.Calculating");
		}

		#region render

		private void loadComboBoxDates()
		{
			// When called off the UI thread, the method re-runs itself there through Invoke, which
			// blocks until it completes.
			if (InvokeRequired)
			{
				Invoke(new Action(loadComboBoxDates));
				return;
			}

			if (latestDate != null && latestDate.HasValue)
			{
				UiHelper.SelectInComboBox(comboBox, latestDate.Value);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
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
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 450);
			this.TopLevel = false;
			IsEmbedded = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Dock = DockStyle.Fill;
			this.Text = "QuaneLio";
		}
		#endregion
	}
}
