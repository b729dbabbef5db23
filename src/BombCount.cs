/// <summary>
/// Counts the action presses.
/// </summary>
public static class BombCount
{
	private static int m_Presses;

	public static int Presses
	{
		get { return m_Presses; }
	}

	public static void Button()
	{
		m_Presses++;
	}
}
