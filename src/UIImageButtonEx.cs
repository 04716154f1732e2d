/*
 * Switches a UISprite between the normal, hover, pressed and disabled sprite names as the button's
 * state changes, making it pixel-perfect each time. Enabled state means the collider's enabled
 * flag. Setting isEnabled therefore toggles clickability and the image together, and with no
 * collider it reads false and ignores assignments.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Image Button Ex")]
public class UIImageButtonEx : MonoBehaviour
{
    public UISprite target;

    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    /// <summary>
    /// Whether it will be possible to click the object after it has been disabled.
    /// </summary>
    public bool isEnabled { get { var col = collider; return col && col.enabled; } set { var col = collider; if (!col) return; if (col.enabled != value) { col.enabled = value; UpdateImage(); } } }

    void Awake()
    {
        if (target == null) target = GetComponentInChildren<UISprite>();
    }

    void OnEnable()
    {
        UpdateImage();
    }

    void OnHover(bool isOver)
    {
        if (enabled) UpdateImage();
    }

    void OnPress(bool pressed)
    {
        if (enabled && target != null)
        {
            if (pressed)
                target.spriteName = pressedSprite;
            else
                target.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;

            target.MakePixelPerfect();
        }
    }

    void OnDisable()
    {
        // Refreshes only when a disabled sprite name is set.
        if (!disabledSprite.Equals(string.Empty))
            UpdateImage();
    }

    void UpdateImage()
    {
        if (target != null)
        {
            // Reads the collider through isEnabled, not the component's enabled flag.
            if (isEnabled)
            {
                target.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;
            }
            else
                target.spriteName = disabledSprite;

            target.MakePixelPerfect();
        }
    }
}
