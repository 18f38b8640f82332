/*
 * Draws levels for the current day on the price chart: the day open, the previous day's close, the
 * day's high and low, and running high and low lines. The constructor registers six plot lines and
 * stores their indices. Init sets which lines are visible from the option flags. Update reads the
 * bar history, where index 0 is the newest bar, and spots a new day when the UTC dates of bars 0
 * and 1 differ. On a new day it resets every line; otherwise it carries values forward and redraws
 * the day's high and low back to the day's first bar.
 */
using System;
using System.Linq;
using Runtime.Utils;
using Runtime.Script;
using System.Drawing;
using Runtime.Script.Lang;
using TradeApi.Brokers;
using TradeApi.Indicators;
using TradeApi.Statements;
using TradeApi.History;

namespace Decision_Points
{
    public partial class Decision_Points : IndicatorBuilder
    {
        public Decision_Points() : base()
        {
            this.i_MosPreAbe = true;
            this.i_MosPreMax = true;
            this.i_MosPreMin = true;
            this.i_MosPreFec = true;

            this.Credentials.Author = "";
            this.Credentials.Company = "";
            this.Credentials.Copyrights = "";
            this.Credentials.DateOfCreation = new DateTime(2022, 8, 9);
            this.Credentials.ExpirationDate = DateTime.MinValue;
            this.Credentials.Version = "";
            this.Credentials.Password = "PASSWORD_HASH_PLACEHOLDER";
            this.Credentials.ProjectName = "Pontos de decisão";

            // create lines
            this.m_BufLin__H = this.Lines.Count;          // create line as plot
            // Each index is read from Lines.Count before Set adds the line, so it is the position
            // of the line created right after it; this holds only while lines are added one at a
            // time in this order.
            this.Lines.Set("High");
            this.Lines[m_BufLin__H].Style = LineStyle.DashDot;
            this.Lines[m_BufLin__H].Color = Color.Orange;
            this.Lines[m_BufLin__H].Width = 1;

            this.m_BufLin__L = this.Lines.Count;          // create line as plot
            this.Lines.Set("Low");
            this.Lines[m_BufLin__L].Style = LineStyle.DashDot;
            this.Lines[m_BufLin__L].Color = Color.Orange;
            this.Lines[m_BufLin__L].Width = 1;

            this.m_BufLin_DO = this.Lines.Count;          // create line as plot
            this.Lines.Set("DayOpen");
            this.Lines[m_BufLin_DO].Style = LineStyle.Dashed;
            this.Lines[m_BufLin_DO].Color = Color.FromArgb(255, 204, 51);
            this.Lines[m_BufLin_DO].Width = 1;

            this.m_BufLin_DC = this.Lines.Count;          // create line as plot
            this.Lines.Set("DayClose");
            this.Lines[m_BufLin_DC].Style = LineStyle.Dashed;
            this.Lines[m_BufLin_DC].Color = Color.FromArgb(0, 204, 255);
            this.Lines[m_BufLin_DC].Width = 1;

            this.m_BufLin_DH = this.Lines.Count;          // create line as plot
            this.Lines.Set("DayHigh");
            this.Lines[m_BufLin_DH].Style = LineStyle.Solid;
            this.Lines[m_BufLin_DH].Color = Color.FromArgb(0, 255, 0);
            this.Lines[m_BufLin_DH].Width = 1;

            this.m_BufLin_DL = this.Lines.Count;          // create line as plot
            this.Lines.Set("DayLow");
            this.Lines[m_BufLin_DL].Style = LineStyle.Solid;
            this.Lines[m_BufLin_DL].Color = Color.FromArgb(255, 0, 0);
            this.Lines[m_BufLin_DL].Width = 1;

            this.SeparateWindow = false;
        }

        //Methods
        public override void Init() { // called on indicator creation or initialization 

            // The as cast yields null if the history is not a BarData, and Update reads barData
            // without any check.
            barData = this.HistoryDataSeries as BarData;

            Lines[m_BufLin_DO].Visible = i_MosPreAbe;
            Lines[m_BufLin_DH].Visible = i_MosPreMax;
            // The running High and Low lines need both their own flag and i_MosEvoDia, while the
            // day lines each need only one flag.
            Lines[m_BufLin__H].Visible = i_MosPreMax && i_MosEvoDia;
            Lines[m_BufLin__L].Visible = i_MosPreMin && i_MosEvoDia;
            Lines[m_BufLin_DL].Visible = i_MosPreMin;
            Lines[m_BufLin_DC].Visible = i_MosPreFec;

        }
        public override void Update(TickStatus args) {

            // With fewer than two bars there is no previous bar to compare dates with, so only the
            // running lines are set from the sole bar; the Low line is reached here by the name
            // given in the constructor.
            if (barData.Count < 2)
            {
                Lines[m_BufLin__H].SetValue(barData.GetHigh(0));
                Lines["Low"].SetValue(barData.GetLow(0));
                return;
            }
            DateTime dtAnt = barData.GetTimeUtc(1);
            DateTime dtAtu = barData.GetTimeUtc(0);
            bool novoDia = (dtAnt.Date != dtAtu.Date);
            double valAtu = barData.GetHigh(0);
            double valBaixo = barData.GetLow(0);
            double valMaxAnt = novoDia ? valAtu : Lines[m_BufLin__H].GetValue(1);
            double valMinAnt = novoDia ? valBaixo :Lines[m_BufLin__L].GetValue(1);
            double valMax = Math.Max(valMaxAnt, valAtu);
            double valMin = Math.Min(valMinAnt, valBaixo);

            if (novoDia)
            {
                Lines[m_BufLin_DO].SetValue(barData.GetOpen(0));
                Lines[m_BufLin__H].SetValue(valAtu);
                Lines[m_BufLin_DH].SetValue(valAtu);
                Lines[m_BufLin__L].SetValue(valBaixo);
                Lines[m_BufLin_DL].SetValue(valBaixo);
                // Bar 1 is the last bar of the previous day, so its close becomes the close level
                // for the new day.
                Lines[m_BufLin_DC].SetValue(barData.GetClose(1));
                return;
            }

            // The open and close levels hold for the whole day, so they are copied from the
            // previous bar.
            Lines[m_BufLin_DO].SetValue(Lines[m_BufLin_DO].GetValue(1));
            Lines[m_BufLin__H].SetValue(valMax);
            Lines[m_BufLin_DH].SetValue(valMax);
            Lines[m_BufLin__L].SetValue(valMin);
            Lines[m_BufLin_DL].SetValue(valMin);
            Lines[m_BufLin_DC].SetValue(Lines[m_BufLin_DC].GetValue(1));

            // Walks back from bar 1 through the day's earlier bars and rewrites DayHigh with
            // today's maximum, so the line is flat across the day; for highs 10, 12 and 11, all
            // three bars show 12 after the third. The previous day's newest bar gets int.MaxValue,
            // and the walk stops there.
            for (int i = 1; i < barData.Count; ++i) {
                if (barData.GetTimeUtc(i).Date != barData.GetTimeUtc(i - 1).Date)
                {
                    Lines[m_BufLin_DH].SetValue(int.MaxValue, i);
                    break;
                }
                Lines[m_BufLin_DH].SetValue(valMax, i);
            }

            // Same walk for DayLow, using the day's minimum.
            for (int i = 1; i < barData.Count; ++i)
            {
                if (barData.GetTimeUtc(i).Date != barData.GetTimeUtc(i - 1).Date)
                {
                    Lines[m_BufLin_DL].SetValue(int.MaxValue, i);
                    break;
                }
                Lines[m_BufLin_DL].SetValue(valMin, i);
            }

            // DayOpen and DayClose already hold a single value per day, so this walk only writes
            // int.MaxValue on the previous day's newest bar.
            for (int i = 1; i < barData.Count; ++i)
            {
                if (barData.GetTimeUtc(i).Date != barData.GetTimeUtc(i - 1).Date)
                {
                    Lines[m_BufLin_DO].SetValue(int.MaxValue, i);
                    Lines[m_BufLin_DC].SetValue(int.MaxValue, i);
                    break;
                }
            }
        }
        /// <summary>
        /// The body is empty, so nothing runs here.
        /// </summary>
        public override void Complete() {
        }
    }
}
