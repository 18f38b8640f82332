using System;
using System.Collections.Generic;
using System.Linq;
using com.TradeTerminal.Trading.cache.PTAXData;

namespace QuaneLioDataIndicator
{
	/// <summary>
	/// One PTAX data source shared by the attached indicators: opened on the first attach and
	/// disposed on the last detach. On every table update each indicator gets the levels of the
	/// latest date and of the date before it, then a Refresh. A level the data lacks is not sent.
	/// </summary>
	public static class QuaneLioDataIndicatorsCache
	{
		private static readonly PointType[] points = { PointType.P1, PointType.P2, PointType.P3, PointType.P4 };
		private static readonly QuaneLioLineType[] currentFutures =
			{ QuaneLioLineType.P1_FUTURE_CURRENT, QuaneLioLineType.P2_FUTURE_CURRENT, QuaneLioLineType.P3_FUTURE_CURRENT, QuaneLioLineType.P4_FUTURE_CURRENT };

		private static readonly List<IQuaneLioIndicator> indicators = new List<IQuaneLioIndicator>();
		private static PtaxDataSource dataSource;

		public static void AttachIndicator(IQuaneLioIndicator indicator)
		{
			indicators.Add(indicator);
			if (dataSource == null)
			{
				dataSource = new PtaxDataSource();
				dataSource.SubscribeTableUpdated(OnTableUpdated);
				dataSource.Populate();
			}
			dataSource.Recalculate();
		}

		public static void DetachIndicator(IQuaneLioIndicator indicator)
		{
			indicators.Remove(indicator);
			if (indicators.Count > 0 || dataSource == null)
				return;

			dataSource.UnsubscribeTableUpdated(OnTableUpdated);
			dataSource.Dispose();
			dataSource = null;
		}

		private static void OnTableUpdated()
		{
			List<DateTime> dates = dataSource.DataCache.Keys.OrderByDescending(date => date).ToList();
			if (dates.Count == 0)
				return;

			DateTime current = dates[0];
			var levels = new Dictionary<QuaneLioLineType, double>();
			if (dates.Count > 1)
			{
				DateTime previous = dates[1];
				List<double> commercial = points.Select(point => dataSource.GetCommercialValue(previous, point)).Where(value => !double.IsNaN(value)).ToList();
				if (commercial.Count > 0)
				{
					levels[QuaneLioLineType.PTAX_PREV_MAX] = commercial.Max();
					levels[QuaneLioLineType.PTAX_PREV_MIN] = commercial.Min();
				}
				levels[QuaneLioLineType.PTAX_FUT_PREV] = dataSource.GetFutureValue(previous, PointType.IndicativeRate);
			}
			for (int i = 0; i < points.Length; i++)
				levels[currentFutures[i]] = dataSource.GetFutureValue(current, points[i]);
			levels[QuaneLioLineType.PTAX_CURRENT] = dataSource.GetFutureValue(current, PointType.IndicativeRate);

			foreach (IQuaneLioIndicator indicator in indicators.ToList())
			{
				foreach (KeyValuePair<QuaneLioLineType, double> level in levels.Where(level => !double.IsNaN(level.Value)))
					indicator.UpdateLine(level.Key, level.Value);
				indicator.Refresh();
			}
		}
	}
}
