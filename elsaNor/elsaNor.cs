/*
 * Draws a trailing trend line from moving averages of bar highs and lows, and colours each bar
 * stamp by where the close sits against that line. Init builds three moving averages (of highs,
 * lows and closes) with the same period, mode and shift. Each Update first runs HiLoMAvUpdate,
 * which writes Alta or Baixa and the direction in Modo for the current bar. It then runs
 * TorrelorUpdate, which reads those same values back to pick the colours. The Máxima, Mínima and
 * Rompeu lines carry the first bar of each UTC day forward and flag when a close leaves that
 * range.
 */
using System;
using System.Drawing;

using Runtime.Script;

using TradeApi.History;
using TradeApi.Indicators;

using static TradeApi.History.PriceType;
using static TradeApi.Indicators.MAMode;
using TDateTime = System.DateTime;

namespace elsaNor {
	/// <summary>
	/// Direction codes stored in the Modo line; the shown code only writes +1 or -1, and 0 serves
	/// as the threshold separating them.
	/// </summary>
	internal static class c_DirTenMod {
		public const Int32 c_DirTenAlt = 1;
		public const Int32 c_DirTenLat = 0;
		public const Int32 c_DirTenBai = -1;
	}

	public class elsaNor : IndicatorBuilder {
		/// <summary>
		/// Period, averaging mode and shift, passed unchanged to all three moving averages built in
		/// Init.
		/// </summary>
		public Int32 i_InpPerCal = 8;
		public MAMode i_InpModCal = SMA;
		public Int32 i_InpDesBar = 1;
		/// <summary>
		/// When true, the active trailing line follows its moving average even when that moves it
		/// back against the trend; when false, it only ratchets forward.
		/// </summary>
		public Boolean i_InpRetOk_ = false;
		[InputParameter(InputType.Color, "Cor Bull", 4)]
		public Color i_InpCorBul = Color.Green;
		[InputParameter(InputType.Color, "Cor Bear", 5)]
		public Color i_InpCorBea = Color.Red;
		[InputParameter(InputType.Color, "Cor DayStart", 6)]
		public Color i_InpCorDS_ = Color.White;

		private BarData m_BarDatCur = null;
		private BuiltInIndicator m_IndMA_Max = null;
		private BuiltInIndicator m_IndMA_Min = null;
		private BuiltInIndicator m_IndMA_Fec = null;
		/// <summary>
		/// Set in Init so the first bar with enough history seeds the lines instead of reading
		/// empty previous values.
		/// </summary>
		private Boolean m_BarDatPri = false;
		/// <summary>
		/// True only for time-based history with a period under one day; it enables the day-start
		/// signal colour.
		/// </summary>
		private Boolean m_BarDatDT_ = false;

		public elsaNor() : base() {
			Credentials.Author = "Alex Sample";
			Credentials.Description = "";
			Credentials.Company = "Sample Invest LTDA";
			Credentials.Copyrights = "@2019... Sample Invest";
			Credentials.DateOfCreation = new TDateTime(2019, 4, 1);
			Credentials.ExpirationDate = TDateTime.MaxValue;
			Credentials.Version = "1.00";
			Credentials.Password = "<password-hash>";
			Credentials.ProjectName = "BrideFen";

			Lines.Set("Alta");
			Lines["Alta"].Color = Color.Blue;
			Lines["Alta"].Width = 1;
			Lines["Alta"].Style = LineStyle.Dots;

			Lines.Set("Baixa");
			Lines["Baixa"].Color = Color.Red;
			Lines["Baixa"].Width = 1;
			Lines["Baixa"].Style = LineStyle.Dots;

			Lines.Set("Modo");
			Lines["Modo"].Color = Color.Aqua;
			Lines["Modo"].Width = 1;
			Lines["Modo"].Style = LineStyle.Solid;

			Lines.Set("Média");
			Lines["Média"].Color = Color.Salmon;
			Lines["Média"].Width = 1;
			Lines["Média"].Style = LineStyle.Solid;

			Lines.Set("Máxima");
			Lines["Máxima"].Color = Color.Yellow;
			Lines["Máxima"].Width = 1;
			Lines["Máxima"].Style = LineStyle.Dash;

			Lines.Set("Mínima");
			Lines["Mínima"].Color = Color.Yellow;
			Lines["Mínima"].Width = 1;
			Lines["Mínima"].Style = LineStyle.Dash;

			Lines.Set("Rompeu");
			Lines["Rompeu"].Color = Color.Yellow;
			Lines["Rompeu"].Width = 1;
			Lines["Rompeu"].Style = LineStyle.Dash;

			SeparateWindow = false;
		}

		public override void Init() {
			HistoricalRequest mRequest = HistoryDataSeries.HistoricalRequest;
			m_BarDatCur = HistoryDataSeries as BarData;
			m_IndMA_Max = IndicatorsManager.BuildIn.MA(HistoryDataSeries, i_InpPerCal, i_InpModCal, i_InpDesBar, Maximum);
			m_IndMA_Min = IndicatorsManager.BuildIn.MA(HistoryDataSeries, i_InpPerCal, i_InpModCal, i_InpDesBar, Minimum);
			m_IndMA_Fec = IndicatorsManager.BuildIn.MA(HistoryDataSeries, i_InpPerCal, i_InpModCal, i_InpDesBar, Close  );
			m_BarDatPri = true;

			// Non-time requests (for example tick or range based) leave the day-start colouring
			// off.
			if (mRequest is TimeHistoricalRequest mDataTime)
				m_BarDatDT_ = mDataTime.Period < HistoryPeriod.Day1;
			else m_BarDatDT_ = false;

			Lines["Alta"].Visible = true;
			Lines["Baixa"].Visible = true;
			Lines["Modo"].Visible = false;

			Lines["Média"].Visible = true;
			Lines["Máxima"].Visible = false;
			Lines["Mínima"].Visible = false;

			Lines["Rompeu"].Visible = false;
		}

		/// <summary>
		/// Order matters: TorrelorUpdate reads the Alta and Baixa values for bar 0 that
		/// HiLoMAvUpdate has just written.
		/// </summary>
		public override void Update(TickStatus args) {
			HiLoMAvUpdate(args);
			TorrelorUpdate(args);
		}

		private void HiLoMAvUpdate(TickStatus args) {
			// No line is written until the series holds more bars than the averaging period.
			if (HistoryDataSeries.Count > i_InpPerCal) {
				Double mClose = m_BarDatCur.GetClose(0);
				Double mOpen_ = m_BarDatCur.GetOpen(0);
				Double mVlrMax = m_IndMA_Max.GetValue(0, 0);
				Double mVlrMin = m_IndMA_Min.GetValue(0, 0);
				Double mVlrMav = m_IndMA_Fec.GetValue(0, 0);
				Double mLstAlt = 0, mLstBai = 0, mLstDir = 0;
				Lines["Média"].SetValue(mVlrMav, 0);

				// Seeding bar: both lines get their averages and the direction comes from the
				// candle body, with a doji counting as down.
				if (m_BarDatPri) {
					m_BarDatPri = false;
					Lines["Alta"].SetValue(mVlrMax     , 0);
					Lines["Baixa"].SetValue(mVlrMin    , 0);
					Lines["Modo"].SetValue(mClose > mOpen_ ? c_DirTenMod.c_DirTenAlt : c_DirTenMod.c_DirTenBai, 0);
					return;
				}

				mLstAlt = Lines["Alta"].GetValue(1);
				mLstBai = Lines["Baixa"].GetValue(1);
				mLstDir = Lines["Modo"].GetValue(1);

				// Any previous direction not above 0 is handled as a down trend.
				if (mLstDir > c_DirTenMod.c_DirTenLat) {
					// An up trend flips when either the close or the open falls below the previous
					// Alta; Baixa then restarts from the average of highs.
					if (mClose < mLstAlt || mOpen_ < mLstAlt) {
						Lines["Alta"].SetValue(0d   , 0);
						Lines["Baixa"].SetValue(mVlrMax  , 0);
						Lines["Modo"].SetValue(c_DirTenMod.c_DirTenBai, 0);
					} else {
						// Example: previous Alta 100, average of lows now 98, retrace off, gives
						// Max(98, 100) = 100, so the up line never drops.
						mVlrMin = i_InpRetOk_ ? mVlrMin :   Math.Max(mVlrMin, mLstAlt);
						Lines["Alta"].SetValue(mVlrMin, 0);
						Lines["Baixa"].SetValue(0d  , 0);
						Lines["Modo"].SetValue(c_DirTenMod.c_DirTenAlt, 0);
					}
				}

				else
				{
					// A down trend flips to up when either the close or the open rises above the
					// previous Baixa.
					if (mClose > mLstBai || mOpen_ > mLstBai) {
						Lines["Alta"].SetValue  (mVlrMin , 0);
						Lines["Baixa"].SetValue (0d      , 0);
						Lines["Modo"].SetValue  (c_DirTenMod.c_DirTenAlt, 0);
					} else {
						// Mirror of the up case: previous Baixa 105, average of highs 107 gives
						// Min(107, 105) = 105, so the down line never rises.
						mVlrMax = i_InpRetOk_ ? mVlrMax :   Math.Min(mVlrMax, mLstBai);
						Lines["Alta"].SetValue  (0d      , 0);
						Lines["Baixa"].SetValue (mVlrMax , 0);
						Lines["Modo"].SetValue  (c_DirTenMod.c_DirTenBai, 0);
					}
				}

			}
		}

		private void TorrelorUpdate(TickStatus args) {
			Color mDefClr = Color.Yellow;

			TDateTime mHorAtu = m_BarDatCur.GetTimeUtc(0);
			TDateTime mHorAnt = m_BarDatCur.GetTimeUtc(1);

			Double mOpenAtu = m_BarDatCur.GetOpen (0);
			Double mOpenAnt = m_BarDatCur.GetOpen (1);
			Double mHighAtu = m_BarDatCur.GetHigh (0);
			Double mHighAnt = m_BarDatCur.GetHigh (1);
			Double mLowwAtu = m_BarDatCur.GetLow  (0);
			Double mLowwAnt = m_BarDatCur.GetLow  (1);
			Double mCloseAtu = m_BarDatCur.GetClose(0);
			Double mCloseAnt = m_BarDatCur.GetClose(1);

			Boolean mBullAtu = (mOpenAtu < mCloseAtu);
			Boolean mBullAnt = (mOpenAnt < mCloseAnt);
			Boolean mBearAtu = (mOpenAtu > mCloseAtu);
			Boolean mBearAnt = (mOpenAnt > mCloseAnt);

			Double mVlrAlt = Lines["Alta"].GetValue(0);
			Double mVlrAltL = Lines["Alta"].GetValue(1);
			Double mVlrBai = Lines["Baixa"].GetValue(0);
			Double mVlrBaiL = Lines["Baixa"].GetValue(1);

			// The line not in use holds 0, so this picks whichever trailing line is active for the
			// current bar.
			Double mVlrMas = mVlrAlt != 0d ? mVlrAlt : mVlrBai;
			Double mVlrMasL = mVlrAltL != 0d ? mVlrAltL : mVlrBaiL;

			Color mClrBar = mDefClr;
			Color mClrSig = mDefClr;

			// Dates are compared in UTC, so a day boundary follows UTC midnight rather than the
			// session's local time.
			Boolean mFlgNDT = mHorAtu.Date != mHorAnt.Date; /* Sim para novo dia */

			// On a new day the range is set from that day's first bar only; later bars carry it
			// forward without widening it.
			if (mFlgNDT) {
				Lines["Máxima"].SetValue(mHighAtu, 0);
				Lines["Mínima"].SetValue(mLowwAtu, 0);
				Lines["Rompeu"].SetValue(0d, 0);
			} else {
				Lines["Máxima"].SetValue(Lines["Máxima"].GetValue(1), 0);
				Lines["Mínima"].SetValue(Lines["Mínima"].GetValue(1), 0);
				Lines["Rompeu"].SetValue(Lines["Rompeu"].GetValue(1), 0);
			}

			// Once Rompeu is 1 it stays 1 until the next day, so only the first close outside the
			// range sets it.
			if (!mFlgNDT && Lines["Rompeu"].GetValue(0) == 0d) {
				Double mVlrMAX = Lines["Máxima"].GetValue   (0);
				Double mVlrMIN = Lines["Mínima"].GetValue   (0);

				if (mCloseAtu > mVlrMAX || mCloseAtu < mVlrMIN)
					Lines["Rompeu"].SetValue(1d, 0);
			}

			// The signal colour follows the close against the active line. The bar colour follows
			// the candle body, and a doji takes the signal side's colour.
			if (mCloseAtu > mVlrMas) {
				mClrSig = i_InpCorBul;

				if (mBullAtu) mClrBar = i_InpCorBul;
				else if (mBearAtu) mClrBar = i_InpCorBea;
				else mClrBar = i_InpCorBul;
			} else {
				mClrSig = i_InpCorBea;

				if (mBearAtu) mClrBar = i_InpCorBea;
				else if (mBullAtu) mClrBar = i_InpCorBul;
				else mClrBar = i_InpCorBea;
			}

			// On intraday charts, while the day's opening range is unbroken, the signal colour is
			// overridden by the day-start colour.
			if (m_BarDatDT_ && Lines["Rompeu"].GetValue(0) == 0d)
				mClrSig = i_InpCorDS_;

			BarStamps.Set(new BarStampColor(mClrSig, mClrBar, 0));
		}

		/// <summary>
		/// Drops the average references; Init must run again before the next Update can use them.
		/// </summary>
		public override void Complete() {
			m_IndMA_Max = null;
			m_IndMA_Min = null;
			m_IndMA_Fec = null;
		}
	}
}
