/*
 * Static getters pass Unity's data, persistent and cache folders through unchanged and build a
 * replay folder path; Initialize does nothing and SaveSwitchSaveData always returns false.
 */
using UnityEngine;

using System.Runtime.CompilerServices;

public class ApplicationManager
{
#region Const Values

	public const string SwitchSaveDataName = "SaveDatas";

#endregion

#region Properties	

	public static string dataPath
	{
		get { return Application.dataPath; }
	}

	public static string persistentDataPath
	{
		get { return Application.persistentDataPath; }
	}

	public static string temporaryCachePath
	{
		get { return Application.temporaryCachePath; }
	}

	public static string replayFilePath
	{
		// The path is joined with forward slashes, for example
		// "<persistentDataPath>/Saves/ReplayFiles"; this getter does not create the folder.
		get { return Application.persistentDataPath + "/Saves/ReplayFiles"; }
	}

	#endregion

	#region Methods

	public static void Initialize()
	{
	}

	public static bool SaveSwitchSaveData()
	{
		return false;
	}

	#endregion
}
