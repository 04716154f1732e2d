/*
 * Declares an empty component that also runs in edit mode and adds no behaviour of its own.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIFontDynamicSelect : MonoBehaviour
{
}
