using UnityEngine;

/// <summary>
/// The horn auto-speech run saved between sessions (ChatData writes it and reads it back): whose
/// it is, what it says, how many horns it was set to use, how many it has sent, and when it was
/// saved ("MM/dd/yyyy HH:mm"). Kept in the player's preferences.
/// </summary>
public class AutoChatSetting
{
	public static uint RoleID
	{
		get { return (uint)PlayerPrefs.GetInt("AutoChat_RoleID", 0); }
		set { PlayerPrefs.SetInt("AutoChat_RoleID", (int)value); PlayerPrefs.Save(); }
	}

	public static string AutoContent
	{
		get { return PlayerPrefs.GetString("AutoChat_Content", string.Empty); }
		set { PlayerPrefs.SetString("AutoChat_Content", value); PlayerPrefs.Save(); }
	}

	public static int AutoCount
	{
		get { return PlayerPrefs.GetInt("AutoChat_Count", 0); }
		set { PlayerPrefs.SetInt("AutoChat_Count", value); PlayerPrefs.Save(); }
	}

	public static int CumulateCount
	{
		get { return PlayerPrefs.GetInt("AutoChat_CumulateCount", 1); }
		set { PlayerPrefs.SetInt("AutoChat_CumulateCount", value); PlayerPrefs.Save(); }
	}

	public static string HoldTime
	{
		get { return PlayerPrefs.GetString("AutoChat_HoldTime", "01/01/2015 00:00"); }
		set { PlayerPrefs.SetString("AutoChat_HoldTime", value); PlayerPrefs.Save(); }
	}
}
