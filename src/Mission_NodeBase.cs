/*
 * Base for mission rows and kind tabs that holds the shared name label; SetName fills and shows
 * it, and Reset with isClear blanks its text.
 */
using UnityEngine;

public class Mission_NodeBase : MonoBehaviour
{
    public UILabel  m_txtName;

    public void SetName(string strTxt)
    {
        if (m_txtName == null)
        {
            Debug.LogError("[Error] Txt Name Obj == NULL");
            return;
        }
        m_txtName.text = strTxt;
        m_txtName.gameObject.SetActive(true);
    }

    public virtual void Reset(bool isClear)
    {
        if (isClear && m_txtName != null)
        {
            m_txtName.text = string.Empty;
        }
    }
}
