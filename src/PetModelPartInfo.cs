/*
 * Describes one pet clothing part (model name, clothing type and material map) and compares parts
 * by content, so they can be checked for equality or used as dictionary and set keys. Null and
 * empty model names count as the same, and material maps must have the same keys with equal
 * values. GetHashCode uses only the name, type and map count, which two equal parts always share.
 */
using System;
using System.Collections.Generic;

using PrideLor.Client.Common;

public class PetModelPartInfo
{
	public string ModelName = string.Empty;
	public PetCloth_Type ClothType = PetCloth_Type.Begin;
	public Dictionary<string, string> MatMap = new Dictionary<string, string>();

	/// <summary>
	/// 判断当前部件是否是同一个部件。
	/// </summary>
	/// <param name="obj">另一个相比较的部件。</param>
	/// <returns>两个部件一样(true)，不一样(false)。</returns>
	public override bool Equals(object obj)
	{
		if (obj == null) return false;
		// Any object that is not a PetModelPartInfo makes this cast throw InvalidCastException.
		PetModelPartInfo info = (PetModelPartInfo)obj;
		string otherModelName = info.ModelName;
		PetCloth_Type otherClothType = info.ClothType;
		Dictionary<string, string> otherMatMap = info.MatMap;

		bool bRes1 = false;
		bool bRes2 = false;
		bool bRes3 = true;
		if (string.IsNullOrEmpty(ModelName))
		{
			bRes1 = string.IsNullOrEmpty(otherModelName);
		}
		else
		{
			bRes1 = ModelName.Equals(otherModelName);
		}
		bRes2 = ClothType == otherClothType;
		if (MatMap == null)
		{
			bRes3 = otherMatMap == null;
		}
		else if (otherMatMap == null || MatMap.Count != otherMatMap.Count)
		{
			bRes3 = false;
		}
		else
		{
			foreach (string key in MatMap.Keys)
			{
				if (!otherMatMap.ContainsKey(key))
				{
					bRes3 = false;
					break;
				}
				
				// Values are compared with string Equals, so a null value on this side throws
				// NullReferenceException.
				if (!MatMap[key].Equals(otherMatMap[key]))
				{
					bRes3 = false;
					break;
				}
			}
		}

		return bRes1 && bRes2 && bRes3;
	}

	/// <summary>
	/// 根据部件内容获取HashCode的方法。
	/// </summary>
	/// <returns>HashCode.</returns>
	public override int GetHashCode()
	{
		// Null and empty names both hash to 0, matching Equals. For example, name hash h, type
		// hash t and 2 materials give (h*31 + t)*31 + 2.
		int hash = string.IsNullOrEmpty(ModelName) ? 0 : ModelName.GetHashCode();
		hash = hash * 31 + ClothType.GetHashCode();
		hash = hash * 31 + (MatMap == null ? 0 : MatMap.Count);
		return hash;
	}
}
