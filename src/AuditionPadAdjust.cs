/*
 * On awake, if the screen is exactly 4:3, calls Adjust on each non-null AuditionAdjustItem. Other
 * ratios leave positions alone.
 */
using UnityEngine;

public class AuditionPadAdjust : MonoBehaviour
{
	[SerializeField] private AuditionAdjustItem[] mAdjustItem;
	
	void Awake()
	{
		bool isPad = IsPad();
		if (isPad)
		{
			AdjustPos();
		}
	}
	
	private bool IsPad()
	{
		bool result = false;
		// 1024 by 768 passes, since 3072 equals 3072.
		if (Screen.width * 3 == Screen.height * 4)
		{
			result = true;
		}
		return result;
	}
	
	private void AdjustPos()
	{
		for (int i = 0; i < mAdjustItem.Length; i++)
		{
			AuditionAdjustItem item = mAdjustItem[i];
			if (item != null)
			{
				item.Adjust();
			}
		}
	}
}
