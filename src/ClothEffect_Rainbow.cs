/*
 * Draws seven rainbow colour progress bars, and each bar can open the library detail preview for
 * its colour.
 */
using UnityEngine;
using PrideLor.Client.Common;

/// <summary>
/// 七彩虹
/// </summary>
public class ClothEffect_RainBowItem : MonoBehaviour
{
    // 只有一小块是有进度条功能的，所以对应到进度条的显示需要相应的调整
    private const float m_ProcessStartValue = 0.57f;

    [SerializeField]
    ClothEffect_LibraryDetailCtrl m_DetailCtrl;

    [SerializeField]
    ClothEffectSevenColorType m_ColorType;

    [SerializeField]
    UISprite m_SpriteProcess;

    [SerializeField]
    GameObject m_GameObjectComp;

    [SerializeField]
    UILabel m_LabelProcess;

    public void InitItem(ushort process)
    {
        // 100% = 0.43, m_ProcessStartValue = 0.57,
        float processValue = process / 100f * 0.43f;
        // Only the upper 0.43 of the fill range is visible, so a process of 50 gives 0.57 + 0.215
        // = 0.785, and 100 gives a full fill and turns on the completion marker.
        m_SpriteProcess.fillAmount = m_ProcessStartValue + processValue;
        m_GameObjectComp.SetActive(process == 100);
        m_LabelProcess.text = process + @"%";
    }

    void OnClickItem()
    {
        m_DetailCtrl.ShowPreview(m_ColorType);
    }
}

/// <summary>
/// 七彩虹分逻辑
/// </summary>
public class ClothEffect_Rainbow : MonoBehaviour
{
    [SerializeField]
    ClothEffect_RainBowItem[] m_ArrayRainBowItem = new ClothEffect_RainBowItem[7];

    /// <summary>
    /// Indexes process by item position, so it needs at least as many values as there are items.
    /// </summary>
    public void InitRainbow(ushort[] process)
    {
        for (int i = 0; i < m_ArrayRainBowItem.Length; ++i)
        {
            m_ArrayRainBowItem[i].InitItem(process[i]);
        }
    }
}
