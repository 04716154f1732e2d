/*
 * Toggles a checkbox whose radio group, under radioButtonRoot, may hold up to radioMultiCount
 * checked boxes. Checking a box while that many others are already checked is refused and reported
 * through functionForbid instead. Checking never unchecks other boxes, and unchecking is always
 * allowed. Each applied change sets or tweens the check sprites' alpha, sends functionChecked or
 * functionUnchecked with this gameObject, and plays the check animations. Start applies
 * startsChecked unless Set ran earlier.
 */
using UnityEngine;

public class UIMultiCheckbox : MonoBehaviour
{
    public string functionChecked = "OnChecked";
    public string functionUnchecked = "OnUnchecked";
    public string functionForbid = "OnForbidden";
    public bool startsChecked;
    public UISprite[] checkSprite;
    public bool CheckedGradually
    {
        set
        {
            this.Set(value, false);
        }
    }
    public bool CheckedInstantly
    {
        set
        {
            this.Set(value, true);
        }
    }
    public Animation[] checkAnimation;
    public GameObject eventReceiver;
    public Transform radioButtonRoot;
    private bool mHasSync;
    private bool mIgnoreStart;
    private bool mStarted;
    private bool mChecked;
    /// <summary>
    /// Awake raises values below 1 to 1.
    /// </summary>
    public int radioMultiCount = 1;
    public bool isChecked
    {
        get
        {
            return this.mChecked;
        }
    }
    private void Awake()
    {
        if (this.radioMultiCount < 1)
            this.radioMultiCount = 1;
        float num = !this.startsChecked ? 0f : 1f;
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
    private void OnClick()
    {
        if (base.enabled)
        {
            this.CheckedGradually = !this.isChecked;
        }
    }
    /// <summary>
    /// mHasSync makes the first call apply even when state equals the default false in mChecked.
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
            bool bOk = true;
            if (state)
            {
                int num = 0;
                // With no root, num stays 0, so checking is always allowed.
                if (this.radioButtonRoot != null)
                {
                    UIMultiCheckbox[] componentsInChildren = radioButtonRoot.GetComponentsInChildren<UIMultiCheckbox>(true);
                    int length = componentsInChildren.Length;
                    for (int i = 0; i < length; i++)
                    {
                        UIMultiCheckbox uICheckbox = componentsInChildren[i];
                        // Only other checked boxes with the same root are counted. For example,
                        // with radioMultiCount 2 and two others checked, num reaches 2 and the
                        // check is refused.
                        if (uICheckbox != this && uICheckbox.radioButtonRoot == this.radioButtonRoot && uICheckbox.isChecked)
                        {
                            ++num;
                        }
                    }
                }
                if (num >= this.radioMultiCount)
                {
                    bOk = false;
                    if (this.eventReceiver != null && !string.IsNullOrEmpty(this.functionForbid))
                    {
                        this.eventReceiver.SendMessage(this.functionForbid, base.gameObject, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            // A refused check leaves mChecked, the sprites and the animations unchanged, and sends
            // only the forbid message.
            if (bOk == false)
                return;
            this.mChecked = state;
            //修改这里显示状态
            float num2 = (!this.mChecked) ? 0f : 1f;
            if (instant)
            {
                this.AlphaCheckSprite(num2);
            }
            else
            {
                this.TweenCheckSprite(num2);
            }
            // The receiver gets the gameObject, not a bool, so the message name alone tells it the
            // new state.
            string funcName = this.mChecked ? functionChecked : functionUnchecked;
            if (this.eventReceiver != null && !string.IsNullOrEmpty(funcName))
            {
                this.eventReceiver.SendMessage(funcName, base.gameObject, SendMessageOptions.DontRequireReceiver);
            }
            if (checkAnimation != null)
            {
                // Animations play forward on check and in reverse on uncheck.
                AnimationOrTween.Direction direction = !state ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward;
                for (int j = 0; j < checkAnimation.Length; j++)
                {
                    if (checkAnimation[j] != null)
                    {
                        ActiveAnimation.Play(checkAnimation[j], direction);
                    }
                }
            }
        }
    }
    private void AlphaCheckSprite(float alpha)
    {
        if (checkSprite != null)
        {
            for (int i = 0; i < checkSprite.Length; i++)
            {
                if (checkSprite[i] != null)
                {
                    checkSprite[i].alpha = alpha;
                }
            }
        }
    }
    private void TweenCheckSprite(float alpha)
    {
        if (checkSprite != null)
        {
            for (int i = 0; i < checkSprite.Length; i++)
            {
                if (checkSprite[i] != null)
                {
                    Color color = checkSprite[i].color;
                    color.a = alpha;
                    // Tweens over 0.2 seconds to the target alpha and keeps each sprite's RGB.
                    TweenColor.Begin(checkSprite[i].gameObject, 0.2f, color);
                }
            }
        }
    }
}
