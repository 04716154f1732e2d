/*
 * Holds one spot of the picture spot list: its checkbox for radio checking and the picture index
 * it stands for, set by the spot list.
 */
using UnityEngine;

public class LanternPictureSpotItem : MonoBehaviour 
{
    [SerializeField]        private     UICheckboxExtern            m_Checkbox;
    
    private             int                                         m_nSpotIndex        =   0;
    
    public UICheckboxExtern PicSpotRadio
    {
        get
        {return m_Checkbox;}
    }
    
    public int PicSpotIndex
    {
        get
        {return m_nSpotIndex;}
    }
    
    public void SetPicSpotIndex(int index)
    {
        m_nSpotIndex = index;
    }
}
