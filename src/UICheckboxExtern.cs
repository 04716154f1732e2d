/*
 * Keeps one checked flag for a clickable toggle, shows it through the alpha of its check sprites,
 * plays optional check animations and reports each change to an event receiver by SendMessage.
 * Clicks and both setters lead into Set. When a radio root is given, checking one box there
 * unchecks every other box under that root that names the same root. Awake shows startsChecked at
 * once. Start then applies it through Set, unless a Set call came before Start, in which case that
 * earlier state is kept.
 */
using UnityEngine;

public class UICheckboxExtern : MonoBehaviour
{
    public string functionName = "OnActivate";
    private bool mHasSync;
    private bool mIgnoreStart;
    private bool mStarted;
    private bool mChecked;
    public bool startsChecked = true;
    public UISprite[] checkSprite;
    /// <summary>
    /// Inside a radio group, once Start has run, assigning false is ignored. A checked radio button
    /// is therefore cleared only when another box in its group is checked. Any value is allowed
    /// before Start or with no root, and the sprites fade rather than snap.
    /// </summary>
    public bool CheckedGradually
    {
        set
        {
            if (this.radioButtonRoot == null || value || !mStarted)
            {
                this.Set(value, false);
            }
        }
    }
    /// <summary>
    /// Follows the same radio-group rule as CheckedGradually, but sets the sprite alpha at once
    /// instead of tweening it.
    /// </summary>
    public bool CheckedInstantly
    {
        set
        {
            if (this.radioButtonRoot == null || value || !mStarted)
            {
                this.Set(value, true);
            }
        }
    }
    public Animation[] checkAnimation;
    public static UICheckboxExtern current;
    public GameObject eventReceiver;
    public Transform radioButtonRoot;
    public bool isChecked
    {
        get
        {
            return this.mChecked;
        }
    }
    /// <summary>
    /// Sets the alpha directly rather than through Set, so no message or animation fires during
    /// Awake.
    /// </summary>
    private void Awake()
    {
        float num = (!this.startsChecked) ? 0f : 1f;
        this.AlphaCheckSprite(num);
    }
    private void Start()
    {
        this.mStarted = true;
        if (!this.mIgnoreStart)
        {
            this.Set(this.startsChecked, true);
        }
    }
    /// <summary>
    /// Toggles through CheckedGradually, so clicking an already checked radio button changes
    /// nothing.
    /// </summary>
    private void OnClick()
    {
        if (base.enabled)
        {
            this.CheckedGradually = !this.isChecked;
        }
    }
    /// <summary>
    /// mHasSync makes the first call apply even when state matches the default false in mChecked.
    /// For example, a box starting unchecked still sends its message once from Start.
    /// </summary>
    private void Set(bool state, bool instant)
    {
        if (!this.mStarted)
        {
            this.mIgnoreStart = true;
        }
        if (!this.mHasSync || this.mChecked != state)
        {
            this.mHasSync = true;
            if (this.radioButtonRoot != null && state)
            {
                UICheckboxExtern[] componentsInChildren = radioButtonRoot.GetComponentsInChildren<UICheckboxExtern>(true);
                for (int index = 0, length = componentsInChildren.Length; index < length; ++index)
                {
                    UICheckboxExtern checkbox = componentsInChildren[index];
                    // Matching radioButtonRoot skips boxes that sit under this root but belong to
                    // another group. Set is called on the others directly, which bypasses the
                    // setters' radio rule.
                    if (checkbox != this && checkbox.radioButtonRoot == this.radioButtonRoot)
                    {
                        checkbox.Set(false, instant);
                    }
                }
            }
            this.mChecked = state;
            //修改这里显示状态
            float num = (!this.mChecked) ? 0f : 1f;
            if (instant)
            {
                this.AlphaCheckSprite(num);
            }
            else
            {
                this.TweenCheckSprite(num);
            }
            if (this.eventReceiver != null && !string.IsNullOrEmpty(this.functionName))
            {
                // current is assigned before SendMessage so the receiver can tell which checkbox
                // sent the bool.
                UICheckboxExtern.current = this;
                this.eventReceiver.SendMessage(this.functionName, this.mChecked, SendMessageOptions.DontRequireReceiver);
            }
            if (checkAnimation != null)
            {
                // Animations play forward on check and in reverse on uncheck.
                AnimationOrTween.Direction direction = !state ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward;
                for (int i = 0; i < checkAnimation.Length; ++i)
                {
                    if (checkAnimation[i] != null)
                    {
                        ActiveAnimation.Play(checkAnimation[i], direction);
                    }
                }
            }
        }
    }
    private void AlphaCheckSprite(float alpha)
    {
        if (checkSprite != null)
        {
            for (int index = 0; index < checkSprite.Length; ++index)
            {
                if (checkSprite[index] != null)
                {
                    checkSprite[index].alpha = alpha;
                }
            }
        }
    }
    private void TweenCheckSprite(float alpha)
    {
        if (checkSprite != null)
        {
            for (int index = 0; index < checkSprite.Length; ++index)
            {
                if (checkSprite[index] != null)
                {
                    Color color = checkSprite[index].color;
                    color.a = alpha;
                    // Tweens over 0.2 seconds to the target alpha and keeps each sprite's own RGB.
                    TweenColor.Begin(checkSprite[index].gameObject, 0.2f, color);
                }
            }
        }
    }
}
