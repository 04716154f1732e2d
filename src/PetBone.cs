/*
 * Per-model attachment data set in the Inspector. It holds offset positions and rotations for the
 * pet's title and for items mounted on the wings, hip, hands, ears and shoulders, plus the bone
 * transforms those items hang from. The offsets are serialized private fields exposed only through
 * getters, while the bone transforms are public fields. ExecuteInEditMode lets the component run
 * in the editor as well, though it defines no Unity callbacks.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PetBone : MonoBehaviour
{
	//标题相对于原点的偏移坐标
	[SerializeField]
	private Vector3 m_TitlePos;

	//翅膀相对于原点的偏移坐标
	[SerializeField]
	private Vector3 m_WingOffsetPos;

	//臀部相对于原点的偏移坐标
	[SerializeField]
	private Vector3 m_HipOffsetPos;

	//翅膀相对于原点的偏移度
	[SerializeField]
	private Vector3 m_WingOffsetRot;

	//臀部相对于原点的偏移度
	[SerializeField]
	private Vector3 m_HipOffsetRot;

	//左手宠物道具相对于左手骨骼原点的偏移坐标
	[SerializeField]
	private Vector3 m_LeftHandOffsetPos;

	//右手宠物道具相对于右手骨骼原点的偏移坐标
	[SerializeField]
	private Vector3 m_RightHandOffsetPos;

	//左手宠物道具相对于左手骨骼原点的偏移角度
	[SerializeField]
	private Vector3 m_LeftHandOffsetRot;

	//右手宠物道具相对于右手骨骼原点的偏移角度
	[SerializeField]
	private Vector3 m_RightHandOffsetRot;

	//左耳宠物道具相对于左耳骨骼原点的偏移坐标
	[SerializeField]
	private Vector3 m_LeftEarOffsetPos;

	//右耳宠物道具相对于右耳骨骼原点的偏移坐标
	[SerializeField]
	private Vector3 m_RightEarOffsetPos;

	//左耳宠物道具相对于左耳骨骼原点的偏移角度
	[SerializeField]
	private Vector3 m_LeftEarOffsetRot;

	//右耳宠物道具相对于右耳骨骼原点的偏移角度
	[SerializeField]
	private Vector3 m_RightEarOffsetRot;

	//背部宠物道具相对于背部骨骼原点的偏移坐标
	[SerializeField]
	private Vector3[] m_ShoulderPos;

	//背部宠物道具相对于背部骨骼原点的偏移角度
	[SerializeField]
	private Vector3[] m_ShoulderRot;

	//用于给翅膀(翅膀中的一部分随骨骼移动)附加的节点
	public Transform m_LeftHandBone;
	/// <summary>
	/// The remaining bone transforms are assigned in the Inspector like the left hand bone.
	/// </summary>
	public Transform m_RightHandBone;
	public Transform m_RootBone;
	public Transform m_BackBone;
	public Transform m_TailBone;
	public Transform m_LeftEarBone;
	public Transform m_RightEarBone;
	public Transform[] m_ShoulderBone;
	
	public Vector3 TitlePos
	{
		get { return m_TitlePos; }
	}

	public Vector3 WingOffsetPos
	{
		get { return m_WingOffsetPos; }
	}

	public Vector3 HipOffsetPos
	{
		get { return m_HipOffsetPos; }
	}

	public Vector3 WingOffsetRot
	{
		get { return m_WingOffsetRot; }
	}

	public Vector3 HipOffsetRot
	{
		get { return m_HipOffsetRot; }
	}

	public Vector3 LeftHandOffsetPos
	{
		get { return m_LeftHandOffsetPos; }
	}

	public Vector3 RightHandOffsetPos
	{
		get { return m_RightHandOffsetPos; }
	}

	public Vector3 LeftHandOffsetRot
	{
		get { return m_LeftHandOffsetRot; }
	}

	public Vector3 RightHandOffsetRot
	{
		get { return m_RightHandOffsetRot; }
	}

	/// <summary>
	/// Returns the serialized array itself, so a caller that changes its elements changes the
	/// stored shoulder offsets.
	/// </summary>
	public Vector3[] ShoulderOffsetPos
	{
		get { return m_ShoulderPos; }
	}

	/// <summary>
	/// Also returns the stored array itself rather than a copy.
	/// </summary>
	public Vector3[] ShoulderOffsetRot
	{
		get { return m_ShoulderRot; }
	}
	
	public Vector3 LeftEarOffsetPos
	{
		get { return m_LeftEarOffsetPos; }
	}
	
	public Vector3 RightEarOffsetPos
	{
		get { return m_RightEarOffsetPos; }
	}
	
	public Vector3 LeftEarOffsetRot
	{
		get { return m_LeftEarOffsetRot; }
	}
	
	public Vector3 RightEarOffsetRot
	{
		get { return m_RightEarOffsetRot; }
	}
}
