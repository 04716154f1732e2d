/*
 * Places a spawned view into the grid slot at a given index and resets its local position and
 * scale; an index past the slot array is ignored.
 */
using UnityEngine;

public class ClothEffect_PickPageGrid : MonoBehaviour
{
    [SerializeField]
    Transform[] m_ItemArray;

	public void AddItemToGrid(GameObject go, int index)
	{
        if (index >= m_ItemArray.Length)
        {
            return;
        }

		Transform grid = m_ItemArray[index];
		go.transform.parent = grid;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
    }
}
