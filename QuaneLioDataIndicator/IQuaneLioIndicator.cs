namespace QuaneLioDataIndicator
{
	/// <summary>
	/// A chart indicator fed by QuaneLioDataIndicatorsCache: it stores each value it is sent and
	/// draws them on Refresh.
	/// </summary>
	public interface IQuaneLioIndicator
	{
		void UpdateLine(QuaneLioLineType lineType, double value);

		void Refresh();
	}
}
