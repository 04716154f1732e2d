using UnityEngine;

/// <summary>
/// The rhythm mode's combo count; hidden below two.
/// </summary>
public class RhythmCombo : MonoBehaviour
{
    [SerializeField]
    private UILabel m_ComboLabel = null;

    private int m_nComboCount = 0;

    public int ComboCount
    {
        get { return m_nComboCount; }
        set
        {
            m_nComboCount = value;
            m_ComboLabel.text = value.ToString();
            m_ComboLabel.gameObject.SetActive(value > 1);
        }
    }
}
