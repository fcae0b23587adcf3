/// <summary>
/// Music types of SoundManager.PlayBGM.
/// </summary>
public static class BGM
{
	public const int BATTLE = 1;
	public const int Win = 2;
	public const int Lose = 3;
}
