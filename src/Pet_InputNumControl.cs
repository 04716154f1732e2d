/*
 * Lets the player pick a whole number between a lower bound, m_nDefaultInputNum, and
 * m_nMaxInputNum, by typing or with plus and minus buttons. InitInputNum has to run first to set
 * the bounds, texts and callback. Every change then goes through a clamp and ArrangeBtn, which
 * disables whichever button would leave the range. Holding a button auto-repeats from Update, and
 * confirming hands the value to the callback and hides the object.
 */
using UnityEngine;

using PrideLor.Client.Network;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;

public class Pet_InputNumControl : MonoBehaviour
{
    [SerializeField] private UIInput    m_InputNum;
    [SerializeField] private UILabel    m_LabelMaxNum;
    [SerializeField] private UILabel    m_LabelTips;

    [SerializeField] private UIImageButton m_BtnAdd;
    [SerializeField] private UIImageButton m_BtnMinus;

    private int     m_nInputNum             = 0;
    private int     m_nMaxInputNum          = 0;
    private int     m_nDefaultInputNum      = 0;

    private bool    m_bIsInput              = false;
    private bool    m_bIsPressAdd           = false;
    private bool    m_bIsPressMinus         = false;
    /// <summary>
    /// Time gathered toward the next auto-repeat, shared by both buttons.
    /// </summary>
    private float   m_nPressTime            = 0;
    /// <summary>
    /// Delay between repeats: it starts at 0.3 s and drops 0.02 s per repeat, so 0.3, 0.28, 0.26
    /// and so on, down to a floor of 0.03 s reached at the 14th repeat.
    /// </summary>
    private float   m_nIntervalTime         = 0.3f;
    /// <summary>
    /// Repeats fired during the current press; zero at release means the press was a tap.
    /// </summary>
    private int     m_nPressCount           = 0;

    private OnConfirmCallBack m_CallBack    = null;

    public void InitInputNum(string tips, int maxNum, int defaultNum, OnConfirmCallBack callBack)
    {
        m_nMaxInputNum      = maxNum;
        m_nDefaultInputNum  = defaultNum;
        m_nInputNum         = defaultNum;
        m_InputNum.text     = m_nInputNum.ToString();
        m_LabelMaxNum.text  = "/ " + maxNum.ToString();
        m_LabelTips.text    = tips;
        m_CallBack          = callBack;

        ArrangeBtn();
    }

    /// <summary>
    /// Moves only the lower bound; the current value is not re-clamped until the next step or
    /// FinishInput.
    /// </summary>
    public void SetDefaultNum(int minNum)
    {
        m_nDefaultInputNum  = minNum;
        ArrangeBtn();
    }

    void Start()
    {
        UIEventListener.Get(m_BtnAdd.gameObject).onPress    += OnClickAddBtn;
        UIEventListener.Get(m_BtnMinus.gameObject).onPress    += OnClickMinusBtn;
    }

    /// <summary>
    /// Typed text is checked once the input field loses focus.
    /// </summary>
    void Update()
    {
        if (m_bIsInput && !m_InputNum.selected)
            FinishInput();

        if (m_bIsPressAdd)
        {
            m_nPressTime += Time.deltaTime;
            if (m_nPressTime > m_nIntervalTime)
            {
                // Subtracting rather than zeroing carries leftover time into the next interval.
                m_nPressTime -= m_nIntervalTime;

                m_nIntervalTime -= 0.02f;
                if (m_nIntervalTime < 0.03f)
                    m_nIntervalTime = 0.03f;

                m_nPressCount++;

                m_nInputNum++;
                if (m_nInputNum > m_nMaxInputNum) m_nInputNum = m_nMaxInputNum;
                m_InputNum.text     = m_nInputNum.ToString();

                ArrangeBtn();
            }
        }

        if (m_bIsPressMinus)
        {
            m_nPressTime += Time.deltaTime;
            if (m_nPressTime > m_nIntervalTime)
            {
                m_nPressTime -= m_nIntervalTime;

                m_nIntervalTime -= 0.02f;
                if (m_nIntervalTime < 0.03f)
                    m_nIntervalTime = 0.03f;

                m_nPressCount++;

                m_nInputNum--;
                if (m_nInputNum < m_nDefaultInputNum) m_nInputNum = m_nDefaultInputNum;
                m_InputNum.text     = m_nInputNum.ToString();

                ArrangeBtn();
            }
        }
    }

    void StartInput()
    {
        m_bIsInput  = true;
    }

    /// <summary>
    /// Empty or unparsable text falls back to the lower bound, and anything else is clamped: with
    /// bounds 1 and 10, "25" becomes 10, "0" becomes 1 and "abc" becomes 1.
    /// </summary>
    void FinishInput()
    {
        m_bIsInput  = false;

        if (!string.IsNullOrEmpty(m_InputNum.text))
        {
            m_nInputNum = m_nDefaultInputNum;
            bool isParseSuccess = int.TryParse(m_InputNum.text, out m_nInputNum);
            // TryParse writes 0 when it fails, so the value is reset to the lower bound again.
            if (!isParseSuccess)
            {
                m_nInputNum = m_nDefaultInputNum;
            }
            else
            {
                if (m_nInputNum < m_nDefaultInputNum) m_nInputNum = m_nDefaultInputNum;
                else if (m_nInputNum > m_nMaxInputNum) m_nInputNum = m_nMaxInputNum;
            }
        }
        else
            m_nInputNum = m_nDefaultInputNum;

        m_InputNum.text = m_nInputNum.ToString();

        ArrangeBtn();
    }

    /// <summary>
    /// Minus is off at or below the lower bound and plus at or above the max; when the two bounds
    /// are equal, both are off.
    /// </summary>
    void ArrangeBtn()
    {
        if (m_nInputNum <= m_nDefaultInputNum)
        {
            m_BtnMinus.isEnabled    = false;
        }
        else
        {
            m_BtnMinus.isEnabled    = true;
        }

        if (m_nInputNum >= m_nMaxInputNum)
        {
            m_BtnAdd.isEnabled      = false;
        }
        else
        {
            m_BtnAdd.isEnabled      = true;
        }
    }

    void DoConfirm()
    {
        if (m_CallBack != null)
            m_CallBack(m_nInputNum);
        OnClickCloseBtn();
    }

    void OnClickCloseBtn()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// FinishInput clamps first, so this check fails only when the lower bound is above the max:
    /// with bounds 5 and 3 the value becomes 5 and the tips box shows instead.
    /// </summary>
    void OnClickConfirmBtn()
    {
        FinishInput();

        if (m_nInputNum >= m_nDefaultInputNum && m_nInputNum <= m_nMaxInputNum)
        {
            DoConfirm();
        }
        else
        {
            string content = SystemTips.GetTipsContent("Pet_InputNum_NumTips");
            TipsBoxControl.ShowOKTipsBox(content, null);
        }
    }

    /// <summary>
    /// A press starts the auto-repeat in Update; a release counts as one step only if no repeat
    /// fired, then resets the repeat state for the next press.
    /// </summary>
    void OnClickAddBtn(GameObject go, bool isPress)
    {
        m_bIsPressAdd   = isPress;

        if (!isPress)
        {
            if (m_nPressCount == 0)
            {
                m_nInputNum++;
                if (m_nInputNum > m_nMaxInputNum) m_nInputNum = m_nMaxInputNum;
                m_InputNum.text     = m_nInputNum.ToString();

                ArrangeBtn();
            }

            m_nPressCount           = 0;
            m_nPressTime            = 0;
            m_nIntervalTime         = 0.3f;
        }
    }

    void OnClickMinusBtn(GameObject go, bool isPress)
    {
        m_bIsPressMinus = isPress;

        if (!isPress)
        {
            if (m_nPressCount == 0)
            {
                m_nInputNum--;
                if (m_nInputNum < m_nDefaultInputNum) m_nInputNum = m_nDefaultInputNum;
                m_InputNum.text     = m_nInputNum.ToString();

                ArrangeBtn();
            }

            m_nPressCount   = 0;
            m_nPressTime    = 0;
            m_nIntervalTime = 0.3f;
        }
    }

    /// <summary>
    /// Receives the confirmed value.
    /// </summary>
    public delegate void OnConfirmCallBack(int num);
}
