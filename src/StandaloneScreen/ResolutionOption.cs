namespace StandaloneScreen
{
	/// <summary>
	/// A screen resolution offered in the options.
	/// </summary>
	[System.Serializable]
	public class ResolutionOption
	{
		public int m_Width;
		public int m_Height;
	}
}
