namespace PRIREREN
{
	// the city levels that unlock its features (City.MAX_LEVEL is the capital's)
	public enum CityLevels
	{
		/// <summary>
		/// Numbering starts at 2; no member exists for levels 0 or 1.
		/// </summary>
		Fort = 2,
		MiniCity = 3,
		Capital = 4
	}
}
