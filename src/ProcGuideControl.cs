using UnityEngine;

public class ProcGuideControl : MonoBehaviour
{
	static ProcGuideControl s_ProcGuide = null;
	/// <summary>
	/// The m_ main camera.
	/// </summary>
	[SerializeField]
	private Camera m_MainCamera;
	/// <summary>
	/// The m_ guide root.
	/// </summary>
	[SerializeField]
	private Transform m_GuideRoot;
	/// <summary>
	/// The m_ cover mesh.
	/// </summary>
	[SerializeField]
	private MeshFilter m_CoverMesh;
	/// <summary>
	/// The m_ hand notice.
	/// </summary>
	[SerializeField]
	private Transform m_HandNotice;
	/// <summary>
	/// The m_ block top.
	/// </summary>
	[SerializeField]
	private Transform m_BlockTop;
	/// <summary>
	/// The m_ block buttom.
	/// </summary>
	[SerializeField]
	private Transform m_BlockButtom;
	/// <summary>
	/// The m_ block left.
	/// </summary>
	[SerializeField]
	private Transform m_BlockLeft;
	/// <summary>
	/// The m_ block right.
	/// </summary>
	[SerializeField]
	private Transform m_BlockRight;
	/// <summary>
	/// The m_ ori block local position.
	/// </summary>
	Vector3 m_OriBlockPos_T = Vector3.zero;
	/// <summary>
	/// The m_ ori block local scale.
	/// </summary>
	Vector3 m_OriBlockScale_T = Vector3.one;
	
	Vector3 m_OriBlockPos_B = Vector3.zero;
	/// <summary>
	/// The m_ ori block local scale.
	/// </summary>
	Vector3 m_OriBlockScale_B = Vector3.one;
	
	Vector3 m_OriBlockPos_L = Vector3.zero;
	/// <summary>
	/// The m_ ori block local scale.
	/// </summary>
	Vector3 m_OriBlockScale_L = Vector3.one;
	
	Vector3 m_OriBlockPos_R = Vector3.zero;
	/// <summary>
	/// The m_ ori block local scale.
	/// </summary>
	Vector3 m_OriBlockScale_R = Vector3.one;
	/// <summary>
	/// The m_ mesh width.
	/// </summary>
	float m_MeshWidth;
	/// <summary>
	/// The m_ mesh height.
	/// </summary>
	float m_MeshHeight;
	/// <summary>
	/// The m_ ori cover position TL.
	/// </summary>
	Vector3 m_OriCoverPos_TL = Vector3.zero;
	/// <summary>
	/// The m_ ori cover position TR.
	/// </summary>
	Vector3 m_OriCoverPos_TR = Vector3.zero;
	/// <summary>
	/// The m_ ori cover position BL.
	/// </summary>
	Vector3 m_OriCoverPos_BL = Vector3.zero;
	/// <summary>
	/// The m_ ori cover position BR.
	/// </summary>
	Vector3 m_OriCoverPos_BR = Vector3.zero;

	void Awake()
	{
		// The last instance to wake becomes the one the static calls use. Until then, ShowGuide
		// and HideGuide do nothing.
		s_ProcGuide = this;
		DontDestroyOnLoad(gameObject);
		m_GuideRoot.gameObject.SetActive(false);
	}
	// Use this for initialization
	void Start()
	{
		//initial
		m_OriBlockPos_T = m_BlockTop.localPosition;
		m_OriBlockScale_T = m_BlockTop.localScale;
		m_OriBlockPos_B = m_BlockButtom.localPosition;
		m_OriBlockScale_B = m_BlockButtom.localScale;
		m_OriBlockPos_L = m_BlockLeft.localPosition;
		m_OriBlockScale_L = m_BlockLeft.localScale;
		m_OriBlockPos_R = m_BlockRight.localPosition;
		m_OriBlockScale_R = m_BlockRight.localScale;
		
		// Vertices 0 to 3 are the hole corners, in the order TL, BR, TR, BL. ToShow and ToHide
		// write them back in this order, so the mesh layout must keep it.
		m_OriCoverPos_TL = m_CoverMesh.mesh.vertices[0];
		m_OriCoverPos_BR = m_CoverMesh.mesh.vertices[1];
		m_OriCoverPos_TR = m_CoverMesh.mesh.vertices[2];
		m_OriCoverPos_BL = m_CoverMesh.mesh.vertices[3];
		
		//get over vertices bound,thinking mesh is rectangle
		m_MeshWidth = (m_CoverMesh.mesh.vertices[6].x - m_CoverMesh.mesh.vertices[4].x);
		// Assumes vertices 4 and 6 are opposite outer corners of a rectangular mesh. The resulting
		// size converts guide-root units into mesh units in ToShow.
		m_MeshHeight = (m_CoverMesh.mesh.vertices[4].z - m_CoverMesh.mesh.vertices[6].z);
	}
	/// <summary>
	/// Shows the guide.
	/// </summary>
	/// <param name="screenTL">Screen t.</param>
	/// <param name="screenBR">Screen B.</param>
	/// <param name="bubblePos">Bubble position.</param>
	/// <param name="bubbleTips">Bubble tips.</param>
	public static void ShowGuide(Vector3 screenTL, Vector3 screenBR, BubblePos bubblePos, string bubbleTips)
	{
		if (null != s_ProcGuide)
		{
			s_ProcGuide.ToShow(screenTL, screenBR, bubblePos, bubbleTips);
		}
	}
	/// <summary>
	/// Hides the guide.
	/// </summary>
	public static void HideGuide()
	{
		if (null != s_ProcGuide)
		{
			s_ProcGuide.ToHide();
		}
	}
	/// <summary>
	/// To the show.
	/// </summary>
	/// <param name="screenTL">Screen t.</param>
	/// <param name="screenBR">Screen B.</param>
	/// <param name="bubblePos">Bubble position.</param>
	/// <param name="bubbleTips">Bubble tips.</param>
	private void ToShow(Vector3 screenTL, Vector3 screenBR, BubblePos bubblePos, string bubbleTips)
	{
		// Screen points are converted to world space and then into guide-root local space. Z is
		// dropped so the center and the sizes stay in one plane.
		Vector3 worldTl = m_GuideRoot.InverseTransformPoint(m_MainCamera.ScreenToWorldPoint(screenTL));
		Vector3 worldBr = m_GuideRoot.InverseTransformPoint(m_MainCamera.ScreenToWorldPoint(screenBR));
		worldTl.z = 0;
		worldBr.z = 0;
		Vector3 worldCenter = (worldTl + worldBr) / 2;
		
		m_GuideRoot.gameObject.SetActive(true);
		//hand notice
		m_HandNotice.localPosition = new Vector3(worldCenter.x + 30, worldCenter.y - 30, worldCenter.z);
		
		//block
		//top
		m_BlockTop.localPosition = m_OriBlockPos_T;
		//maskguide->maskcontent->maskuibg->maskuimask,a bg mask, so top's difference is direct size,not position add
		//difference max size is halfscene,720
		m_BlockTop.localScale = new Vector3(m_OriBlockScale_T.x, (720 - worldTl.y) + 1, m_OriBlockScale_T.z);// builded resource is big
		
		//buttom
		m_BlockButtom.localPosition = m_OriBlockPos_B;
		// With worldBr.y = -100, the bottom block's scale is 620.
		m_BlockButtom.localScale = new Vector3(m_OriBlockScale_B.x, 720 + worldBr.y + 1, m_OriBlockScale_B.z);
		
		//left
		m_BlockLeft.localPosition = new Vector3(m_OriBlockPos_L.x, worldCenter.y, m_OriBlockPos_L.z);
		// The left block reaches from -1200 to the hole's left edge and is as tall as the hole.
		// For example, worldTl.x = -100 gives a width of 1101.
		m_BlockLeft.localScale = new Vector3(1200 + worldTl.x + 1, worldTl.y - worldBr.y, m_OriBlockScale_L.z);
		
		//right
		m_BlockRight.localPosition = new Vector3(m_OriBlockPos_R.x, worldCenter.y, m_OriBlockPos_R.z);
		m_BlockRight.localScale = new Vector3(1200 - worldBr.x + 1, worldTl.y - worldBr.y, m_OriBlockScale_R.z);
		
		//cover mesh
		Vector3[] vertices = m_CoverMesh.mesh.vertices;
		
		//cover mesh should less than real size
		float coverMinX = (worldTl.x - 30) * m_MeshWidth / 2400;
		float coverMaxX = (worldBr.x + 30) * m_MeshWidth / 2400;
		float coverMaxZ = (worldTl.y + 30) * m_MeshHeight / 1440;
		float coverMinZ = (worldBr.y - 30) * m_MeshHeight / 1440;
		
		vertices[0] = new Vector3(coverMinX, m_OriCoverPos_TL.y, coverMaxZ);
		vertices[1] = new Vector3(coverMaxX, m_OriCoverPos_BR.y, coverMinZ);
		vertices[2] = new Vector3(coverMaxX, m_OriCoverPos_TR.y, coverMaxZ);
		
		vertices[3] = new Vector3(coverMinX, m_OriCoverPos_BL.y, coverMinZ);
		m_CoverMesh.mesh.vertices = vertices;
		
		BubbleTipsControl.AttachBubble(m_GuideRoot, worldCenter, bubblePos, bubbleTips);
	}
	/// <summary>
	/// To the hide.
	/// </summary>
	private void ToHide()
	{
		// Restores only while the guide is shown, so a repeated hide does not detach the bubble
		// again.
		if (m_GuideRoot.gameObject.activeSelf)
		{
			m_HandNotice.localPosition = Vector3.zero;
			
			m_BlockTop.localPosition = m_OriBlockPos_T;
			m_BlockTop.localScale = m_OriBlockScale_T;
			m_BlockButtom.localPosition = m_OriBlockPos_B;
			m_BlockButtom.localScale = m_OriBlockScale_B;
			m_BlockLeft.localPosition = m_OriBlockPos_L;
			m_BlockLeft.localScale = m_OriBlockScale_L;
			m_BlockRight.localPosition = m_OriBlockPos_R;
			m_BlockRight.localScale = m_OriBlockScale_R;
			
			Vector3[] vertices = m_CoverMesh.mesh.vertices;
			vertices[0] = m_OriCoverPos_TL;
			vertices[1] = m_OriCoverPos_BR;
			vertices[2] = m_OriCoverPos_TR;
			vertices[3] = m_OriCoverPos_BL;
			m_CoverMesh.mesh.vertices = vertices;
			
			BubbleTipsControl.DettachBubble();
			m_GuideRoot.gameObject.SetActive(false);
		}
	}
	
}
