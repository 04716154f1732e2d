/*
 * Wraps one Vector2 level passed to the constructor and exposes it read-only; static presets hold
 * common values, and the constructor always overwrites the field's UI initializer.
 */
using UnityEngine;

/// <summary>
/// 相机层级
/// </summary>
public class CameraLevel
{
    public CameraLevel(Vector2 level)
    {
        mLevel = level;
    }
    // 默认
    public static Vector2 Default = new Vector2(0.3f, 200f);
    // UI
    public static Vector2 UI = new Vector2(-2f, 2f);
    // UI、不添加透视
    public static Vector2 UICross = new Vector2(1f, 200f);
    // UI、不添加透视、比较上层
    public static Vector2 UITopOne = new Vector2(4f, 200f);

    Vector2 mLevel = UI;
    public Vector2 Level
    {
        get
        {
            return mLevel;
        }
    }
}
