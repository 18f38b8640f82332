/*
 * A chart indicator that draws eight horizontal levels on the main price chart, using values
 * pushed in from outside instead of values computed from prices. Init attaches the instance to
 * QuaneLioDataIndicatorsCache. UpdateLine stores one value per line type, and Refresh copies all
 * eight stored values onto every bar of the history. After the first Refresh, each real-time tick
 * repeats it. OnPaintChart puts one text label per line at the leftmost visible bar, and Complete
 * detaches the instance and disposes the font.
 */
using Runtime.Script;
using Runtime.Script.Charts;
using QuaneLioDataIndicator;
using System;
using System.Drawing;
using TradeApi.Indicators;

namespace GaltaRa
{
    [DisplayGroup("Trend")]
    public class GaltaRa : IndicatorBuilder, IQuaneLioIndicator
    {
        /// <summary>
        /// Line names, used as the keys into Lines; the first three lines are colored red and the
        /// other five blue in the constructor.
        /// </summary>
        private const string MAX_PREV = "Max. previous";
        private const string MIN_PREV = "Min. previous";
        private const string FUT_PREV = "PTAX fut. previous";
        private const string P1_CURR = "Futuro P1 current";
        private const string P2_CURR = "Futuro P2 current";
        private const string P3_CURR = "Futuro P3 current";
        private const string P4_CURR = "Futuro P4 current";
        private const string FUT_CURR = "PTAX fut. current";

        /// <summary>
        /// -1 means no labels have been placed yet; otherwise it holds the bar index the labels
        /// were last drawn at.
        /// </summary>
        private int prevOffset = -1;
        /// <summary>
        /// The stored values start at 0, and DrawText skips a value of 0, so a line that has not
        /// yet received a value gets no label.
        /// </summary>
        private double maxPrev = 0;
        private double minPrev = 0;
        private double PTAXFutPrev = 0;
        private double P1Current = 0;
        private double P2Current = 0;
        private double P3Current = 0;
        private double P4Current = 0;
        private double PTAXFutCurrent = 0;
        /// <summary>
        /// Stays false until the first Refresh, so Update does nothing until values have been
        /// copied onto the bars at least once.
        /// </summary>
        private bool isCalculated = false;
        /// <summary>
        /// Set by Refresh, so the next paint draws the labels again with the new values.
        /// </summary>
        private bool isRefreshed = false;

        /// <summary>
        /// Created in Init and disposed in Complete; each label stamp is given this font.
        /// </summary>
        private Font font;

        public GaltaRa()
        {
            // Настройки индикатора.
            Credentials.Author = "";
            Credentials.Company = "";
            Credentials.Copyrights = "";
            Credentials.DateOfCreation = new DateTime(2019, 3, 13);
            Credentials.ExpirationDate = DateTime.MinValue;
            Credentials.Version = "";
            Credentials.Password = "<PASSWORD_HASH>";
            Credentials.ProjectName = "QuaneLio - PTAX";

            // Добавление линии индикатора.
            Lines.Set(MAX_PREV);
            Lines[MAX_PREV].Color = Color.Red;
            Lines.Set(MIN_PREV);
            Lines[MIN_PREV].Color = Color.Red;
            Lines.Set(FUT_PREV);
            Lines[FUT_PREV].Color = Color.Red;
            Lines.Set(P1_CURR);
            Lines[P1_CURR].Color = Color.Blue;
            Lines.Set(P2_CURR);
            Lines[P2_CURR].Color = Color.Blue;
            Lines.Set(P3_CURR);
            Lines[P3_CURR].Color = Color.Blue;
            Lines.Set(P4_CURR);
            Lines[P4_CURR].Color = Color.Blue;
            Lines.Set(FUT_CURR);
            Lines[FUT_CURR].Color = Color.Blue;

            // Размещать на основном графике.
            SeparateWindow = false;
        }

        /// <summary>
        /// Метод, вызываемый перед расчетом индикатора на истории котировок.
        /// </summary>
        public override void Init()
        {
            font = new Font("Arial", 10);
            // Complete detaches the instance again, so each attach has a matching detach.
            QuaneLioDataIndicatorsCache.AttachIndicator(this);
        }

        /// <summary>
        /// Only stores the value for the matching line, and any other line type is ignored. The
        /// chart lines keep their old values until Refresh copies the new ones onto the bars.
        /// </summary>
        public void UpdateLine(QuaneLioLineType lineType, double value)
        {
            switch (lineType)
            {
                case QuaneLioLineType.PTAX_PREV_MAX:
                    maxPrev = value;
                    break;
                case QuaneLioLineType.PTAX_PREV_MIN:
                    minPrev = value;
                    break;
                case QuaneLioLineType.PTAX_FUT_PREV:
                    PTAXFutPrev = value;
                    break;
                case QuaneLioLineType.P1_FUTURE_CURRENT:
                    P1Current = value;
                    break;
                case QuaneLioLineType.P2_FUTURE_CURRENT:
                    P2Current = value;
                    break;
                case QuaneLioLineType.P3_FUTURE_CURRENT:
                    P3Current = value;
                    break;
                case QuaneLioLineType.P4_FUTURE_CURRENT:
                    P4Current = value;
                    break;
                case QuaneLioLineType.PTAX_CURRENT:
                    PTAXFutCurrent = value;
                    break;
            }
        }

        /// <summary>
        /// Writes the same values at every bar index, so each line is flat across the whole
        /// history. For example, with 500 bars and maxPrev 5.1, all 500 points of the MAX_PREV line
        /// become 5.1.
        /// </summary>
        public void Refresh()
        {
            // Вычислить значения индикатора.
            for (Int32 i = 0; i < HistoryDataSeries.Count; i++)
            {
                // Установить значения линии индикатора.
                SetValues(i);
            }

            isCalculated = true;
            isRefreshed = true;
        }

        /// <summary>
        /// Writes one bar for all eight lines from the current fields.
        /// </summary>
        private void SetValues(Int32 index)
        {
            // Установить значения линии индикатора.
            Lines[MAX_PREV].SetValue(maxPrev, index);
            Lines[MIN_PREV].SetValue(minPrev, index);
            Lines[FUT_PREV].SetValue(PTAXFutPrev, index);
            Lines[P1_CURR].SetValue(P1Current, index);
            Lines[P2_CURR].SetValue(P2Current, index);
            Lines[P3_CURR].SetValue(P3Current, index);
            Lines[P4_CURR].SetValue(P4Current, index);
            Lines[FUT_CURR].SetValue(PTAXFutCurrent, index);
        }

        /// <summary>
        /// Метод, вызываемый при обновлении тика в режиме реального времени.
        /// </summary>
        public override void Update(TickStatus args)
        {
            // After the first Refresh, every tick rewrites all bars with the latest stored values,
            // so values received between ticks show up on the next tick.
            if (isCalculated)
                Refresh();
        }

        /// <summary>
        /// Метод, вызываемый после расчета индикатора на истории котировок.
        /// </summary>
        public override void Complete()
        {
            QuaneLioDataIndicatorsCache.DetachIndicator(this);
            if (font != null)
                font.Dispose();
        }

        public override void OnPaintChart(object sender, PaintChartEventArgs args)
        {
            // Получить визуальный контекст графика
            Int32 windowIndex = ChartSource.FindWindow(this);
            // The time at pixel (0,0) of this indicator's window is the leftmost visible moment,
            // and FindInterval turns it into the bar index that the labels use.
            DateTime currentDate = ChartSource.GetTimeValue(new PointF(0, 0), windowIndex).TimeUtc;
            Int32 index = HistoryDataSeries.FindInterval(currentDate);

            // Проверка идет расчет заново
            if (index == prevOffset && !isRefreshed)
                return;
            // Cleared here so one Refresh leads to only one forced redraw; later paints at the
            // same index return early.
            isRefreshed = false;

            // Очистить предыдущие данные
            // The labels are the only stamps, and a new bar moves them past prevOffset, so every
            // bar is cleared.
            if (prevOffset != -1)
                BarStamps.Remove(HistoryDataSeries.Count, 0);

            // Labels are rebuilt only when the leftmost visible bar or the values change. The old
            // ones are removed first so each line keeps a single label.
            prevOffset = index;

            DrawText(MAX_PREV, index);
            DrawText(MIN_PREV, index);
            DrawText(FUT_PREV, index);

            DrawText(P1_CURR, index);
            DrawText(P2_CURR, index);
            DrawText(P3_CURR, index);
            DrawText(P4_CURR, index);
            DrawText(FUT_CURR, index);
        }

        /// <summary>
        /// Reads the line's value at the label bar and adds a white text stamp in the line's color
        /// at that price. Values of 0 and Int32.MaxValue get no stamp.
        /// </summary>
        private void DrawText(string lineName, Int32 offset)
        {
            var price = Lines[lineName].GetValue(offset);
            if (price != 0 && price != Int32.MaxValue)
                BarStamps.Set(new BarStampText(Lines[lineName].Name, font, Color.White,
                    Lines[lineName].Color, offset, price));
        }
    }
}
