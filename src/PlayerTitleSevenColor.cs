using UnityEngine;

/// <summary>
/// The seven-colour blessing over a title: one light per colour, lit when that colour's progress
/// is full (100).
/// </summary>
public class PlayerTitleSevenColor : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_ColorLights;

    public void Show(ushort[] process)
    {
        for (int i = 0; i < m_ColorLights.Length; i++)
        {
            bool bLit = process != null && i < process.Length && process[i] >= 100;
            m_ColorLights[i].SetActive(bLit);
        }
    }
}
