using System.IO;
using UnityEngine;

/// <summary>
/// A log of one class's steps, appended to ClassName.log in the persistent data folder.
/// </summary>
public class LogFile
{
	public string ClassName { get; private set; }

	public LogFile(string className)
	{
		ClassName = className;
	}

	public void Log(string text)
	{
		File.AppendAllText(Application.persistentDataPath + "/" + ClassName + ".log", text + "\n");
	}
}
