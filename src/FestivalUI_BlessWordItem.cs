/*
 * One selectable bless word: SetWordItem copies the word's index and text, points its button at
 * the owning word panel's object and gives its checkbox the shared radio root passed in.
 */
using UnityEngine;

public class FestivalUI_BlessWordItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_BlessWord;
    [SerializeField]
    private UIButtonMessage m_Button;
    [SerializeField]
    private UICheckboxExtern m_CheckBox;

    public byte m_WordIndex;

    public UICheckboxExtern WordCheckBox
    {
        get { return m_CheckBox; }
    }

    public void SetWordItem( PrideLor.Client.Network.Activity.FestivalBlessWord info, FestivalUI_BlessWord control, 
                            Transform trans)
    {
        m_WordIndex = info.m_WordIndex;
        m_BlessWord.text = info.m_WordContent;
        m_Button.target = control.gameObject;
        m_CheckBox.radioButtonRoot = trans;
    }
}
