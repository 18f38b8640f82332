/*
 * Numbers each bar by its position within its calendar day and draws that number as text above or
 * below the bar. Update recounts the whole history when the text colour differs from the last one
 * used, and otherwise only index 0. Each count is built from the count stored at index bar + 1.
 */
using Runtime.Script;
using System;
using System.Drawing;
using TradeApi.History;
using TradeApi.Indicators;

namespace ContaBarras{

    public class ContaBarras : IndicatorBuilder
    {
        public ContaBarras(){
            Credentials.Author = "";
            Credentials.Company = "";
            Credentials.Copyrights = "";
            Credentials.DateOfCreation = new DateTime(2021, 9, 3);
            Credentials.ExpirationDate = DateTime.MinValue;
            Credentials.Version = "";
            Credentials.Password = "<SCRIPT_PASSWORD_HASH>";
            Credentials.ProjectName = "ContaBarras";
            Lines.Set("line1");
            Lines["line1"].Color = System.Drawing.Color.Yellow;
            SeparateWindow = false;
        }

        [InputParameter(Runtime.Script.InputType.ComboBox, "Mostrar", 0)]
        [ComboboxItem("Todas Barras", 0)]
        [ComboboxItem("Barras impares", 1)]
        [ComboboxItem("Barras pares", 2)]
        public int Modo = 0;

        [InputParameter(Runtime.Script.InputType.NumericSimple, "Dias no Histórico", 1)]
        [SimpleNumeric(0, 99999, 0, 1)]      
        public int Dias = 0;

        [InputParameter(Runtime.Script.InputType.ComboBox, "Local", 2)]
        [ComboboxItem("Em Cima", 0)]
        [ComboboxItem("Em Baixo", 1)]
        public int Local = 0;

        [InputParameter(Runtime.Script.InputType.NumericSimple, "Distância", 3)]
        [SimpleNumeric(0, 99999, 0, 1)]
        public int Dist = 10;

        [InputParameter(Runtime.Script.InputType.Color, "Cor do Texto", 4)]
        public System.Drawing.Color Cor = System.Drawing.Color.Yellow;

        private DateTime Inicio;
        System.Drawing.Font font;
        System.Drawing.Color lastColor;

        public override void Init(){
            font = new System.Drawing.Font(new System.Drawing.FontFamily("Arial"), 6f, System.Drawing.FontStyle.Bold);           
            // The line only stores the per-day counts for OnCalculate to read back; it is not
            // drawn.
            Lines[0].Visible = false;
            // Dias = 3 gives a start two days before today, so today and the two prior dates are
            // labelled.
            if(Dias > 0)
                Inicio = DateTime.Now.Date.AddDays(-(Dias - 1));
            else
                Inicio = new DateTime(1970,1,1);
        }
        public override void Update(TickStatus args){
            // lastColor starts as the default Color, which differs from Cor, so the first call
            // recounts everything; a later colour change repaints every stamp.
            if(lastColor != Cor){
                // Runs from the highest index down so the count at bar + 1 exists before bar reads
                // it.
                for(int bar = HistoryDataSeries.Count - 1; bar >= 0; bar--){
                    OnCalculate(bar);
                }
            }
            OnCalculate(0);
            lastColor = Cor;
        }
        public void OnCalculate(int bar){
            try{
                if(Dias > 0 && HistoryDataSeries.GetTimeUtc(bar).Date < Inicio)
                    return;
                Lines[0].SetValue(1, bar);
                // A bar with the same date as the bar at bar + 1 continues that day's count, and a
                // new date restarts at 1, so a day's third bar gets 3.
                if(HistoryDataSeries.GetTimeUtc(bar + 1).Date == HistoryDataSeries.GetTimeUtc(bar).Date){
                    Lines[0].SetValue(Lines[0].GetValue(bar + 1) + 1, bar);
                }else{
                    Lines[0].SetValue(1, bar);
                }
                
                // Removed before the mode filter so a bar that is now filtered out loses any stamp
                // from an earlier pass.
                BarStamps.Remove(bar, 0);
                bool parBar = Lines[0].GetValue(bar) % 2 == 0;
                if(!(Modo == 0 || (parBar && Modo == 2) || (!parBar && Modo == 1)))
                    return;
                // The offset is Dist ticks: Dist 10 with a tick of 0.25 places the text 2.5 above
                // the High.
                if(Local == 0)
                    BarStamps.Set(new BarStampText((Lines[0].GetValue(bar)).ToString(), font, Cor, System.Drawing.Color.Empty, bar, HistoryDataSeries.GetValue(PriceType.High,bar) + (Dist) * InstrumentsManager.Current.MinimalTickSize));
                else
                    BarStamps.Set(new BarStampText((Lines[0].GetValue(bar)).ToString(), font, Cor, System.Drawing.Color.Empty, bar, HistoryDataSeries.GetValue(PriceType.Low,bar) - (Dist) * InstrumentsManager.Current.MinimalTickSize));
            }catch{
            
            }
        }
        public override void Complete()
        {            
            BarStamps.Remove(HistoryDataSeries.Count, 0);
            // Init creates the font again before it is next used.
            font.Dispose();
            font = null;
        }
    }
}
