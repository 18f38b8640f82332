/*
 * Holds one table row of PTAX figures for a single PointType: commercial, future and casado values
 * as doubles, with NaN meaning no value. The table reads raw per-column values through getValue
 * and display text through getColumnLabel, which calls getValue first and then picks the text by
 * column and row type. Column metadata and sort types come from two static arrays indexed by
 * column position, so both must keep the same four-entry order.
 */
using System;
using com.TradeTerminal.Trading.cache.PTAXData;
using com.TradeTerminal.Trading.util;


namespace Items
{
	public class PtaxItem : TableItemBase, ITableItem, IIdentifiable
	{
		private Instrument instrument;
		/// <summary>
		/// Internal so the content panel can read it when filling values; it is also the source of
		/// ItemId.
		/// </summary>
		internal PointType DataType;
		private double Future;
		private double Commercial;
		private double? Casado;

		/// <summary>
		/// Uses the enum name, so each PointType gives its own row id.
		/// </summary>
		public string ItemId => DataType.ToString(); 

		/// <summary>
		/// Indexed by column: 0 is the name, and 1 to 3 are the numeric columns, compared as
		/// doubles.
		/// </summary>
		private static readonly QuickTableComparingType[] columnTypes =
			{ new QuickTableComparingType(), QuickTableComparingType.Double, QuickTableComparingType.Double, QuickTableComparingType.Double };

		private static readonly ColumnParams[] columnParameters = {
			new ColumnParams(ResourceStrings.GetString("Externalpanels.QuaneLio.Item.Name"), 40, ColumnAlignment.ALIGN_LEFT, false, true, false, false, false, 0, 30, ColumnFormat.STRING, true),
			new ColumnParams(ResourceStrings.GetString("Externalpanels.QuaneLio.Item.Comercial"), 40, ColumnAlignment.ALIGN_LEFT, false, true, false, false, false, 0, 30, ColumnFormat.STRING, true),
			new ColumnParams(ResourceStrings.GetString("Externalpanels.QuaneLio.Item.Future"), 40, ColumnAlignment.ALIGN_LEFT, false, true, false, false, false, 0, 30, ColumnFormat.STRING, true),
			new ColumnParams(ResourceStrings.GetString("Externalpanels.QuaneLio.Item.Casado"), 40, ColumnAlignment.ALIGN_LEFT, false, true, false, false, false, 0, 30, ColumnFormat.STRING, true),
		};

		public PtaxItem(PointType id, Instrument instrument)
			: base(null)
		{
			Future = Double.NaN;
			Commercial = Double.NaN;
			// Casado has two empty states. null shows the N/A text, and NaN shows blank.
			Casado = Double.NaN;
			DataType = id;
			this.instrument = instrument;
		}

		/// <summary>
		/// Overwrites all three values at once; callers pass NaN for any value not yet known.
		/// </summary>
		public void SetValues(double Commercial, double? Casado, double Future)
		{
			this.Commercial = Commercial;
			this.Future = Future;
			this.Casado = Casado;
		}

		/// <summary>
		/// Returns the display text and outputs the raw getValue result for the same column.
		/// </summary>
		public string getColumnLabel(int column, out object value)
		{
			value = getValue(column);

			switch (column)
			{
				// IndicativeRate is shown as PTAX; every other type shows its enum name.
				case 0:
					if (DataType == PointType.IndicativeRate)
						return "PTAX";

					return ItemId;
				case 1:
					if (!Double.IsNaN(Commercial))
						return NumberFormatter.Format((double)value, 2);
					else
						return String.Empty;
				case 2:
					if (DataType == PointType.ClosingDolarPrice)
						return "";//we shouldn't have a close for the dollar

					if (!Double.IsNaN(Future))
						return NumberFormatter.Format((double)value, 2);
					else
						return string.Empty;
				case 3:
					// Neither the closing dollar row nor the indicative rate row shows a casado
					// figure.
					if (DataType == PointType.ClosingDolarPrice || DataType == PointType.IndicativeRate)
						return "";

					if (Casado == null)
						return ResourceStrings.GetString("general.N_A");

					if (!Double.IsNaN(Casado.Value))
						return NumberFormatter.Format((double)value, 2);
					else
						return String.Empty;

				default:
					return value.ToString();
			}
		}

		public object getValue(int column)
		{
			switch (column)
			{
				case 0:
					return ItemId;
				case 1:
					return Commercial;
				case 2:
					return Future;
				case 3:
					return Casado;
				default:
					return null;
			}
		}


		public void addItemListener(ITableItemListener listener)
		{
		}

		public void removeItemListener(ITableItemListener listener)
		{
		}

		public int ColumnCount()
		{
			return columnParameters.Length;
		}

		public ColumnParams GetColumnParams(int i)
		{
			return columnParameters[i];
		}

		public override QuickTableComparingType GetDataType(int columnIndex)
		{
			return columnTypes[columnIndex];
		}
	}
}
