/*
 * Covers the screen around a rectangle given by two screen corners, stretching top, bottom, left
 * and right blocks under m_BlockRoot so only the rectangle stays open. Awake registers the
 * instance for the static ShowBlock and HideBlock calls and hides the root. Start records each
 * block's local position and scale, which ToShow builds on and ToHide restores.
 */
using UnityEngine;

public class GuideBlockControl : MonoBehaviour
{
    [SerializeField] private Camera m_MainCamera;
    [SerializeField] private Transform m_BlockRoot;
    [SerializeField] private Transform m_BlockTop;
    [SerializeField] private Transform m_BlockButtom;
    [SerializeField] private Transform m_BlockLeft;
    [SerializeField] private Transform m_BlockRight;

    private static GuideBlockControl s_GuideBlock = null;

    private Vector3 m_OriBlockPos_T = Vector3.zero;
    private Vector3 m_OriBlockScale_T = Vector3.one;

    private Vector3 m_OriBlockPos_B = Vector3.zero;
    private Vector3 m_OriBlockScale_B = Vector3.one;

    private Vector3 m_OriBlockPos_L = Vector3.zero;
    private Vector3 m_OriBlockScale_L = Vector3.one;

    private Vector3 m_OriBlockPos_R = Vector3.zero;
    private Vector3 m_OriBlockScale_R = Vector3.one;

    private void Awake()
    {
        s_GuideBlock = this;

        DontDestroyOnLoad(gameObject);

        m_BlockRoot.gameObject.SetActive(false);
    }

	private void Start()
	{
        m_OriBlockPos_T = m_BlockTop.localPosition;
        m_OriBlockScale_T = m_BlockTop.localScale;

        m_OriBlockPos_B = m_BlockButtom.localPosition;
        m_OriBlockScale_B = m_BlockButtom.localScale;

        m_OriBlockPos_L = m_BlockLeft.localPosition;
        m_OriBlockScale_L = m_BlockLeft.localScale;

        m_OriBlockPos_R = m_BlockRight.localPosition;
        m_OriBlockScale_R = m_BlockRight.localScale;
	}
    private void OnDestroy()
    {
        s_GuideBlock = null;
    }

    public static void ShowBlock(Vector3 screenTL, Vector3 screenBR)
    {
        s_GuideBlock.ToShow(screenTL, screenBR);
    }

    public static void HideBlock()
    {
        s_GuideBlock.ToHide();
    }

    private void ToShow(Vector3 screenTL, Vector3 screenBR)
    {
        // Each corner goes from screen to world through m_MainCamera, then into m_BlockRoot's
        // local space; z is dropped so the centre lies in the root's plane.
        Vector3 sizeTL = m_BlockRoot.InverseTransformPoint(m_MainCamera.ScreenToWorldPoint(screenTL));
        Vector3 sizeBR = m_BlockRoot.InverseTransformPoint(m_MainCamera.ScreenToWorldPoint(screenBR));

        sizeTL.z = 0;
        sizeBR.z = 0;

        Vector3 center = (sizeTL + sizeBR) / 2;

        m_BlockRoot.gameObject.SetActive(true);

        m_BlockTop.localPosition = m_OriBlockPos_T;
        // With TL at local (-100, 50) and BR at (100, -50), the top and bottom y scales are both
        // 720 - 50 + 1 = 671.
        m_BlockTop.localScale = new Vector3(m_OriBlockScale_T.x, 720 - sizeTL.y + 1, m_OriBlockScale_T.z);

        m_BlockButtom.localPosition = m_OriBlockPos_B;
        m_BlockButtom.localScale = new Vector3(m_OriBlockScale_B.x, 720 + sizeBR.y + 1, m_OriBlockScale_B.z);

        // The sides sit at the centre height and take the height TL.y - BR.y; the same corners
        // give widths of 1200 - 100 + 1 = 1101, height 100 and y = 0.
        m_BlockLeft.localPosition = new Vector3(m_OriBlockPos_L.x, center.y, m_OriBlockPos_L.z);
        m_BlockLeft.localScale = new Vector3(1200 + sizeTL.x + 1, sizeTL.y - sizeBR.y, m_OriBlockScale_L.z);

        m_BlockRight.localPosition = new Vector3(m_OriBlockPos_R.x, center.y, m_OriBlockPos_R.z);
        m_BlockRight.localScale = new Vector3(1200 - sizeBR.x + 1, sizeTL.y - sizeBR.y, m_OriBlockScale_R.z);
    }

    private void ToHide()
    {
        // Restoring the recorded values before hiding means the next ToShow starts from the same
        // base.
        m_BlockTop.localPosition = m_OriBlockPos_T;
        m_BlockTop.localScale = m_OriBlockScale_T;

        m_BlockButtom.localPosition = m_OriBlockPos_B;
        m_BlockButtom.localScale = m_OriBlockScale_B;

        m_BlockLeft.localPosition = m_OriBlockPos_L;
        m_BlockLeft.localScale = m_OriBlockScale_L;

        m_BlockRight.localPosition = m_OriBlockPos_R;
        m_BlockRight.localScale = m_OriBlockScale_R;

        m_BlockRoot.gameObject.SetActive(false);
    }
}
