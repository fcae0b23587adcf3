/// <summary>
/// Sound slots of SoundManager.Play (rows of the Sound sheet).
/// </summary>
public static class eGameSndFxList
{
	public const int VoicePvp = (int)SOUNDTYPE.SOUND_MATCH;
}
