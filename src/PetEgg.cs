/*
 * Shows a pet egg model. CreatePetEggLogic makes an empty named GameObject with this component,
 * optionally kept across scene loads. The CreatePetEggPhysics coroutine loads the model through
 * PetEggLoader, then instantiates it as a child with zero local offset and rotation, unit scale
 * and the holder's layer. DestroyPetEgg waits until no load is in progress, then destroys the
 * model and the holder and releases the asset. The m_bHandling flag makes overlapping creates take
 * turns. Both methods are coroutines and only run when started or stepped.
 */
using System;
using System.Collections;

using UnityEngine;

using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Pet;

/// <summary>
/// 宠物蛋逻辑类。
/// </summary>
public class PetEgg : MonoBehaviour
{
	/// <summary>
	/// 是否正在处理。
	/// </summary>
	private bool m_bHandling = false;

	/// <summary>
	/// 宠物蛋名字。
	/// </summary>
	private string m_PetEggName = string.Empty;

	/// <summary>
	/// 宠物蛋模型名字。
	/// </summary>
	private string m_PetEggModelName = string.Empty;

	/// <summary>
	/// 宠物蛋实体对象。
	/// </summary>
	private GameObject m_eggObj = null;

	#region Properties

	/// <summary>
	/// 获取宠物蛋名字。
	/// </summary>
	public string PetEggName
	{
		get { return m_PetEggName; }
	}

	#endregion

	#region Static Func

	/// <summary>
	/// 创建宠物蛋对象（只能由此函数创建）。
	/// </summary>
	/// <param name="petEggName">宠物蛋名字。</param>
	/// <returns>宠物蛋对象。</returns>
	public static PetEgg CreatePetEggLogic(string petEggName,  bool dontDestroyOnLoad)
	{
		GameObject eggLogicObj = new GameObject(petEggName);
		if (dontDestroyOnLoad)
		{
			GameObject.DontDestroyOnLoad(eggLogicObj);
		}
		PetEgg eggLogic = eggLogicObj.AddComponent<PetEgg>();

		return eggLogic;
	}

	#endregion

	#region Interface
	
	/// <summary>
	/// 创建宠物蛋对象。
	/// </summary>
	/// <param name="modelName">宠物蛋模型名字。</param>
	public IEnumerator CreatePetEggPhysics(string modelName)
	{
		// Waits one frame at a time until no other create is in progress, then claims the flag.
		while (!BeginHandling())
		{
			yield return null;
		}
		
		m_PetEggModelName = modelName;
		IEnumerator itor = PetEggLoader.LoadAsset(modelName, false);
		while (itor.MoveNext())
		{
			yield return null;
		}
		
		UnityEngine.Object gtObj = PetEggLoader.GetMainAsset(modelName);
		if (gtObj != null)
		{
			m_eggObj = (GameObject)Instantiate(gtObj);
			m_eggObj.transform.parent = transform;
			m_eggObj.transform.localPosition = Vector3.zero;
			m_eggObj.transform.localEulerAngles = Vector3.zero;
			m_eggObj.transform.localScale = Vector3.one;
			// Only the instance's root object takes the holder's layer; its children keep their
			// own layers.
			m_eggObj.layer = gameObject.layer;
			MeshRenderer gtMeshRender =  m_eggObj.GetComponent<MeshRenderer>();
            if (gtMeshRender != null) gtMeshRender.useLightProbes = true;
		}
		else
		{
			Debug.LogError("PetEgg CreatePetEggPhysics, PetEggModel Can Not Be Null, modelName = " + modelName);
		}
		
		// Runs even when the asset is missing, so a failed load does not block later creates or
		// DestroyPetEgg.
		EndHandling();
	}

	/// <summary>
	/// 销毁宠物蛋对象。
	/// </summary>
	public IEnumerator DestroyPetEgg()
	{
		// Waits for any create in progress, so the model is not destroyed or released mid-load.
		while (m_bHandling)
		{
			yield return null;
		}

		if (m_eggObj != null)
		{
			GameObject.DestroyObject(m_eggObj);
		}
		// Destroying the holder would also remove the model as its child. The released name is the
		// last model passed to CreatePetEggPhysics.
		GameObject.DestroyObject(gameObject);
		PetEggLoader.ReleaseAsset(m_PetEggModelName);
	}

	/// <summary>
	/// 处理。
	/// </summary>
	private bool BeginHandling()
	{
		if (m_bHandling) return false;
		
		m_bHandling = true;
		return true;
	}

	/// <summary>
	/// 处理结束。
	/// </summary>
	private void EndHandling()
	{
		m_bHandling = false;
	}

	#endregion
}
