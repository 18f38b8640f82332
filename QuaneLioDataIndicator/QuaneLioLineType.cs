namespace QuaneLioDataIndicator
{
	/// <summary>
	/// The PTAX levels: the previous date's highest and lowest commercial P1-P4 and its PTAX future,
	/// and the latest date's P1-P4 and PTAX futures.
	/// </summary>
	public enum QuaneLioLineType
	{
		PTAX_PREV_MAX,
		PTAX_PREV_MIN,
		PTAX_FUT_PREV,
		P1_FUTURE_CURRENT,
		P2_FUTURE_CURRENT,
		P3_FUTURE_CURRENT,
		P4_FUTURE_CURRENT,
		PTAX_CURRENT
	}
}
