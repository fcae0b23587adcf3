using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the player's settings (Registry._info_*) in a file in the persistent data folder, one
/// value a line, so they last from one launch to the next.
/// </summary>
public class LoginInfo
{
	string FilePath()
	{
		return Application.persistentDataPath + "/LoginInfo.txt";
	}

	public void WriteLoginInfo()
	{
		StreamWriter writer = new StreamWriter(FilePath());
		writer.WriteLine(Registry._info_bgm);
		writer.WriteLine(Registry._info_effect);
		writer.WriteLine(Registry._info_intromovie);
		writer.WriteLine(Registry._info_ExplainMain);
		writer.WriteLine(Registry._info_tuto1);
		writer.WriteLine(Registry._info_tuto2);
		writer.WriteLine(Registry._info_tuto3);
		writer.WriteLine(Registry._info_tuto4);
		for (int i = 0; i < Registry._info_outs.Length; i++)
		{
			writer.WriteLine(Registry._info_outs[i]);
		}
		writer.Close();
	}

	/// <summary>
	/// Reads back what WriteLoginInfo wrote; with no file the values stay as they are.
	/// </summary>
	public void ReadLoginInfo()
	{
		if (!File.Exists(FilePath()))
			return;
		string[] lines = File.ReadAllLines(FilePath());
		Registry._info_bgm = lines[0];
		Registry._info_effect = lines[1];
		Registry._info_intromovie = lines[2];
		Registry._info_ExplainMain = lines[3];
		Registry._info_tuto1 = lines[4];
		Registry._info_tuto2 = lines[5];
		Registry._info_tuto3 = lines[6];
		Registry._info_tuto4 = lines[7];
		for (int i = 0; i < Registry._info_outs.Length; i++)
		{
			Registry._info_outs[i] = lines[8 + i];
		}
	}
}
