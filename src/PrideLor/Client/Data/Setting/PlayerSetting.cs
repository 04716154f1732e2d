using System.Collections.Generic;
using UnityEngine;

namespace PrideLor.Client.Data.Setting
{
    /// <summary>
    /// The player's own choices, kept on the device in PlayerPrefs, and the settings the server
    /// keeps for the role (m_SomePlayerSetting, by GameSettingType).
    /// </summary>
    public class PlayerSetting
    {
        public static Dictionary<byte, int> m_SomePlayerSetting = new Dictionary<byte, int>();

        private static bool GetBool(string key, bool bDefault)
        {
            return PlayerPrefs.GetInt(key, bDefault ? 1 : 0) != 0;
        }

        private static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
            PlayerPrefs.Save();
        }

        public static int LastServerID
        {
            get { return PlayerPrefs.GetInt("LastServerID", 0); }
            set { PlayerPrefs.SetInt("LastServerID", value); PlayerPrefs.Save(); }
        }

        public static bool RemeberPwd
        {
            get { return GetBool("RemeberPwd", false); }
            set { SetBool("RemeberPwd", value); }
        }

        // Which players the friend screen lists.
        public static bool ShowFriends
        {
            get { return GetBool("ShowFriends", true); }
            set { SetBool("ShowFriends", value); }
        }

        public static bool ShowStrangers
        {
            get { return GetBool("ShowStrangers", true); }
            set { SetBool("ShowStrangers", value); }
        }

        public static bool ShowMen
        {
            get { return GetBool("ShowMen", true); }
            set { SetBool("ShowMen", value); }
        }

        public static bool ShowWomen
        {
            get { return GetBool("ShowWomen", true); }
            set { SetBool("ShowWomen", value); }
        }

        // How a dance stage is shown.
        public static bool FixedCamera
        {
            get { return GetBool("FixedCamera", false); }
            set { SetBool("FixedCamera", value); }
        }

        public static bool EmptyScene
        {
            get { return GetBool("EmptyScene", false); }
            set { SetBool("EmptyScene", value); }
        }

        public static bool HidePetEmotion
        {
            get { return GetBool("HidePetEmotion", false); }
            set { SetBool("HidePetEmotion", value); }
        }

        public static bool ShowWorldMapSpecialEffect
        {
            get { return GetBool("ShowWorldMapSpecialEffect", true); }
            set { SetBool("ShowWorldMapSpecialEffect", value); }
        }

        /// <summary>
        /// How many empty rounds in a row make the rhythm mode adjust.
        /// </summary>
        public static int RhythmMode_AdjustRound
        {
            get { return PlayerPrefs.GetInt("RhythmMode_AdjustRound", 2); }
            set { PlayerPrefs.SetInt("RhythmMode_AdjustRound", value); PlayerPrefs.Save(); }
        }
    }

    /// <summary>
    /// Keys of PlayerSetting.m_SomePlayerSetting, the same numbers as GameSettingType.
    /// </summary>
    public class SomePlayerSettingType
    {
        public const byte 位置开关 = 2;   // GameSettingType.LBS
    }
}
