using UnityEngine;
using PrideLor.Client.Network.Room;

/// <summary>
/// One row of the team result, showing a single player's name and score.
/// </summary>
public class TeamMatchResultUI_Rank : MonoBehaviour
{
    /// <summary>
    /// 玩家名字label
    /// </summary>
    [SerializeField]
    private UILabel m_LabelName;

    /// <summary>
    /// 玩家分数label
    /// </summary>
    [SerializeField]
    private UILabel m_LabelScore;

    void Start()
    {
  
    }

    /// <summary>
    /// 刷新结算信息
    /// </summary>
    /// <param name="playerInfo">参与PK的玩家信息</param>
	public void RefreshResult(RoomPlayer playerInfo)
	{
        // 玩家名字
	    m_LabelName.text = playerInfo.RoleName;

        // 玩家分数
        m_LabelScore.text = playerInfo.MarkInfo.Mark.ToString();
	}
}
