/*
 * Holds part of the indicator's state: five bool checkbox inputs, each marked with InputParameter
 * so that the runner can set it from an argument such as i_MosPreAbe=true, six int indexes into
 * Lines, and a BarData field.
 */
using Runtime.Script;
using TradeApi.History;

namespace Decision_Points
{
    public partial class Decision_Points
    {
        [InputParameter(InputType.Checkbox, "Mostrar preço de abertura", 0)]
        public bool i_MosPreAbe;

        [InputParameter(InputType.Checkbox, "Mostrar preço máximo", 1)]
        public bool i_MosPreMax;

        [InputParameter(InputType.Checkbox, "Mostrar preço mínimo", 2)]
        public bool i_MosPreMin;

        [InputParameter(InputType.Checkbox, "Mostrar preço de fechamento", 3)]
        public bool i_MosPreFec;

        [InputParameter(InputType.Checkbox, "Mostrar evolução do dia", 4)]
        public bool i_MosEvoDia;

        // Indexes into Lines, set as each line is created.
        private int m_BufLin__H;
        private int m_BufLin__L;
        private int m_BufLin_DO;
        private int m_BufLin_DC;
        private int m_BufLin_DH;
        private int m_BufLin_DL;

        private BarData barData;
    }
}
