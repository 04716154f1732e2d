/*
 * Runs the constellation lobby scene, in which the main player stands at a fixed point and picks
 * one of up to three constellation cards to request a match. A PlayMaker FSM handles all the
 * visuals, and this code drives it by setting named variables and sending events such as
 * "select_star", "move_gate" and "select_fail". PlayerEnterScene must run first: it places the
 * player, sets each card's clickable state from the lobby data, and resets the cooldown timer that
 * Update then advances. Match requests go to the server, and failures come back through
 * ShowErrorTips, which restores the cards after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network.Constellation;
using PrideLor.Client.Network;

public class ConstellationScene : MonoBehaviour
{
    /// <summary>
    /// Stand point taken from the scene behaviour: slot 0 is the player's anchor and slot 1 is the
    /// object whose font gets set.
    /// </summary>
    StandPlayerPosition m_StandPlayerPosition = null;

    /// <summary>
    /// FSM that owns the card, gate and tip animations; every visual change in this class goes
    /// through its variables and events.
    /// </summary>
    PlayMakerFSM m_Fsm;

    // Use this for initialization
    void Awake()
    {
        // Only the first stand position and the first dance effect are used.
        CSceneBehaviour sceneObj = this.gameObject.GetComponent<CSceneBehaviour>();
        m_StandPlayerPosition = sceneObj.StandPlayerPosition[0];
        m_Fsm = sceneObj.DanceEffect[0];
        MainGame.maingame.VSyncCount = GlobalValue.s_IdleVSync;
    }

	/// <summary>
	/// Seconds elapsed since PlayerEnterScene reset it; each card's cooldown is compared with this
	/// shared clock, not with its own timer.
	/// </summary>
	private float ctime = 0;
	
	/// <summary>
	/// Cards still cooling down, keyed by the card's m_nIndex; an entry is removed once the card
	/// becomes selectable.
	/// </summary>
	Dictionary<int, ConstellationCardInfo> m_dicCoolTime = new Dictionary<int, ConstellationCardInfo>();
    // Update is called once per frame
    void Update()
    {
		if (m_dicCoolTime.Count > 0)
		{
			ctime+= Time.deltaTime;
			// Iterates over a copy of the keys because entries are removed inside the loop, and
			// removing from a dictionary during its own enumeration throws.
			foreach (int key in new List<int>(m_dicCoolTime.Keys))
			{
				// For example, a card with m_nCoolDownTime 30 is enabled on the first frame where
				// the accumulated ctime reaches 30 seconds, and the FSM is told to refresh the
				// cards.
				if (m_dicCoolTime[key].m_nCoolDownTime <= ctime)
				{
					// The FSM flag is numbered from 1, so the card with index 0 drives "select_1".
					m_Fsm.FsmVariables.GetFsmBool("select_" + (key + 1).ToString()).Value = true;
					m_Fsm.SendEvent("select_star");
					m_dicCoolTime.Remove(key);
				}
			}
		}
    }

    public void PlayerEnterScene(bool bNewStyle)
    {
        // 把主角加到场景中
        NewPlayer player = NewPlayer.MainPlayer;
        if (player != null)
        {
            Transform standTransform = m_StandPlayerPosition.m_PlayerPosition[0];
            player.transform.parent = standTransform;
            player.transform.localPosition = Vector3.zero;
            player.transform.localRotation = Quaternion.identity;

            if (bNewStyle)
            {
                player.CurrentStyle = PlayerStyleType.Constellation;
            }
        }

        GlobalFunc.SetFont(m_StandPlayerPosition.m_PlayerPosition[1].gameObject);

        // The tip text is placed in FSM string "a1" for the first-entry animation to show.
        m_Fsm.FsmVariables.GetFsmString("a1").Value = ConstellationLobbyData.StrFirstEnterTip;

        SetCardsState();
		// The timer and cooldown table restart on every entry, so a card's cooldown is counted
		// from this moment.
		m_dicCoolTime.Clear();
		ctime = 0;
		for (int i = 0; i < ConstellationLobbyData.ListCard.Count; i++)
		{
			ConstellationCardInfo info = ConstellationLobbyData.ListCard[i];
			if (info.m_nCoolDownTime > 0)
			{
				// A duplicate m_nIndex is logged, but Add still runs, and Dictionary.Add throws
				// when the key already exists.
				if( m_dicCoolTime.ContainsKey(info.m_nIndex))
				{
					Debug.LogError("error");
				}
				m_dicCoolTime.Add(info.m_nIndex, info);
			}
		}
        //如果不是第一次进星座，直接显示三张卡片
        if (!ConstellationLobbyData.FirstEnter)
        {
            m_Fsm.SendEvent("select_star");
        }
    }

    bool showtipFinish;
    /// <summary>
    /// Has an effect only after FirstEnter has set showtipFinish; clicks made before that are
    /// ignored.
    /// </summary>
    public void OnClickFirstEnterTip()
    {
        //第一次进星座动画结束，显示三张卡片
        if (showtipFinish)
        {
            m_Fsm.SendEvent("select_star");
            ConstellationUI_Control controller = ConstellationUI_Control.ConstellationControl;
            if (controller != null)
            {
                controller.HideBlockUI();
            }
        }
    }

    //设置卡片是否可点击状态（1~3张星座卡）
    void SetCardsState()
    {
        for (int i = 0; i < ConstellationLobbyData.ListCard.Count; i++)
        {
            ConstellationCardInfo info = ConstellationLobbyData.ListCard[i];
            // A card is clickable only when its cooldown is 0 or less; cards still cooling down
            // start disabled until Update enables them.
            m_Fsm.FsmVariables.GetFsmBool("select_" + (i + 1).ToString()).Value = info.m_nCoolDownTime > 0 ? false : true;
            //设置星座入口上显示哪一个星座
            if (i < ConstellationLobbyData.ListCard.Count)
            {
                // FSM int "starN" receives the gate number, not the server index. For example,
                // server sign 2 becomes gate 1.
                m_Fsm.FsmVariables.GetFsmInt("star" + (i + 1).ToString()).Value = MatchConstellationIndex(info.m_nConstellation);
            }
        }
    }

    // The server numbers the signs as the rest of the game does (All_Constell_1..12, the
    // server's birthday signs): 0 Aquarius, 1 Pisces, 2 Aries ... 11 Capricorn. The scene's gate
    // is that index minus 1, with 0 and 1 wrapping to 11 and 12, which puts Aries at gate 1.
    int MatchConstellationIndex(int serverConstellationIndex)
    {
        // Any input below 2 takes the wrap branch, so -1 would give 10.
        int constellationIndex = 0;
        if (serverConstellationIndex - 1 < 1)
        {
            constellationIndex = serverConstellationIndex + 11;
        }
        else
        {
            constellationIndex = serverConstellationIndex - 1;
        }
        return constellationIndex;
    }

    void OnClickCardOne()
    {
        OnRequestMatch(0);
    }

    void OnClickCardTwo()
    {
        OnRequestMatch(1);
    }

    void OnClickCardThree()
    {
        OnRequestMatch(2);
    }

    /// <summary>
    /// index is the card's 0-based slot, 0 to 2, sent as-is to the server. The wait then ends on
    /// either the success message or the fail message.
    /// </summary>
    void OnRequestMatch(ushort index)
    {
        GameMsg_C2S_ConstellationMatch msg = new GameMsg_C2S_ConstellationMatch();
        msg.m_nIndex = index;
        MainLogic.SendMsg(msg);
        MatchWaitControl.StartWaiting(new GameMsgType[]
        {GameMsgType.MSG_S2C_ConstellationMatchSuc, GameMsgType.MSG_S2C_ConstellationMatchFail});
    }

    //点击星座入口，复位进入该星座
    public void MoveToYourDoor(int constellationIndex)
    {
        // The caller passes a server index; the FSM's "select_gate" expects the scene gate number.
        constellationIndex = MatchConstellationIndex(constellationIndex);
        // All three card flags are cleared and refreshed first, so no card can be clicked while
        // the camera moves to the gate.
        for (int j = 0; j < 3; j++)
        {
            m_Fsm.FsmVariables.GetFsmBool("select_" + (j + 1).ToString()).Value = false;
        }
        m_Fsm.SendEvent("select_star");
        m_Fsm.FsmVariables.GetFsmInt("select_gate").Value = constellationIndex;
        m_Fsm.SendEvent("move_gate");
    }

    //匹配失败弹出错误提示
    public void ShowErrorTips(string tips)
    {
        m_Fsm.FsmVariables.GetFsmString("a2").Value = tips;
        m_Fsm.SendEvent("select_fail");
        // Stops any pending restore by name before starting a new one, so repeated failures
        // restart the 4-second wait instead of stacking restores.
        StopCoroutine("SelectStar");
        StartCoroutine("SelectStar", 4.0f);
    }

    /// <summary>
    /// After the delay, the card states are recomputed from the lobby cooldowns rather than simply
    /// re-enabled, so cards still cooling down stay locked.
    /// </summary>
    IEnumerator SelectStar(float time)
    {
        yield return new WaitForSeconds(time);
        SetCardsState();
        m_Fsm.SendEvent("select_star");
    }

    //第一次进星座特殊处理
    void FirstEnter()
    {
        showtipFinish = true;
    }

    /// <summary>
    /// Shows the match-success UI through the constellation controller, if one exists.
    /// </summary>
    void MoveEnd()
    {
        ConstellationUI_Control controller = ConstellationUI_Control.ConstellationControl;
        if (controller != null)
        {
            controller.ShowMatchSucUI();
        }
    }
}
