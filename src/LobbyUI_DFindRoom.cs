/*
 * Find-room panel of the lobby. The player either picks a song mode, which is forwarded to the
 * matching mode handler of LobbyUI_Ctrl to filter the room list, or types a room id, which is sent
 * as an enter request. Either path, and closing the panel, hides this panel and the mode list
 * panel. While the id field is being edited, Update waits for it to lose focus and then clears
 * text that is not an unsigned integer.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using System;
using UnityEngine;

public class LobbyUI_DFindRoom : MonoBehaviour
{
    [SerializeField]
    private LobbyUI_Ctrl lobbyUI_Ctrl;
    [SerializeField]
    private LobbyUI_DMatchApply lobbyUI_DMatchApply;
    [SerializeField]
    private UIInput roomNumLabel;
    [SerializeField]
    private LobbyUI_DMatchModeList m_ModelList;

    /// <summary>
    /// Set by StartInput and cleared by FinishInput once the field loses focus.
    /// </summary>
    private bool m_InputRoomId = false; //Init the value

    private void OnModeFindClickEvent()
    {
        if (lobbyUI_Ctrl == null || lobbyUI_DMatchApply == null)
        {
            Debug.LogError("lobbyUI_Ctrl or lobbyUI_DMatchApply can not be null!");
            return;
        }

        // Calling a handler with true selects that mode and reloads the list exactly as a checked
        // toggle would.
        switch (lobbyUI_DMatchApply.Mode)
        {
            case SongMode.Taiko:
                {
                    lobbyUI_Ctrl.OnTaikoModeChecked(true);
                    break;
                }
            case SongMode.Tradition:
                {
                    lobbyUI_Ctrl.OnTraditionModeChecked(true);
                    break;
                }
            case SongMode.Osu:
                {
                    lobbyUI_Ctrl.OnOsuMideChecked(true);
                    break;
                }
            case SongMode.Rhythm:
                {
                    lobbyUI_Ctrl.OnRhythmModeChecked(true);
                    break;
                }
            case SongMode.HeartBeat:
                {
                    lobbyUI_Ctrl.OnHeartBeatModeChecked(true);
                    break;
                }
            case SongMode.Audition:
                {
                    lobbyUI_Ctrl.OnAuditionModeChecked(true);
                    break;
                }
            case SongMode.None:
                {
                    lobbyUI_Ctrl.OnAllRoomChecked(true);
                    break;
                }
            case SongMode.Rainbow:
                {
                    lobbyUI_Ctrl.OnRainbowModeChecked(true);
                    break;
                }
            case SongMode.SuperOsu:
                {
                    lobbyUI_Ctrl.OnSuperOusModeChecked(true);
                    break;
                }
            // Any other mode leaves the filter unchanged, but the panel still closes.
            default:
                break;
        }
        this.gameObject.SetActive(false);
        m_ModelList.SetPanelState(false);
    }

    private void Update()
    {
        // Checked every frame, so validation runs on the first frame after the field is
        // deselected.
        if (m_InputRoomId && !roomNumLabel.selected)
        {
            FinishInput();
        }
    }

    private void StartInput()
    {
        m_InputRoomId = true;
    }

    private void FinishInput()
    {
        m_InputRoomId = false;
        if (!string.IsNullOrEmpty(roomNumLabel.text))
        {
            uint uintValue = 0;
            // Text such as "12a", or a number too large for a uint, fails to parse and is cleared;
            // empty text is left as it is.
            bool result = System.UInt32.TryParse(roomNumLabel.text, out uintValue);
            if (!result)
            {
                roomNumLabel.text = string.Empty;
            }
        }
    }

    private void OnIdFindClickEvent()
    {
        // Empty text does nothing; conversion errors are logged as warnings.
        if (!string.IsNullOrEmpty(roomNumLabel.text))
        {
            uint roomId = 0;
            try
            {
                roomId = System.Convert.ToUInt32(roomNumLabel.text);
            }
            catch (FormatException ex)
            {
                Debug.LogWarning("Pleas input number! " + ex.ToString());
            }
            catch (Exception ex)
            {
                Debug.LogWarning(ex.ToString());
            }
            lobbyUI_Ctrl.OnFindRoomById(roomId);
            this.gameObject.SetActive(false);
            m_ModelList.SetPanelState(false);
        }
    }

    private void OnCloseClickEvent()
    {
        this.gameObject.SetActive(false);
        m_ModelList.SetPanelState(false);
    }

    public void PrepareCreate()
    {
        // Resets the mode apply panel and puts the default id text into the field.
        lobbyUI_DMatchApply.PrepareMatchApply();
        roomNumLabel.text = "001";
    }
}
