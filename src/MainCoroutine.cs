using UnityEngine;

/// <summary>
/// Makes the game's root object once, at the start: the object that carries MainGame (and, through
/// it, MainLogic), kept across every scene load, on which the game runs its long coroutines.
/// </summary>
public static class MainCoroutine
{
    public static void InitMainCoroutine()
    {
        if (MainGame.maingame != null)
        {
            return;
        }
        GameObject mainObj = new GameObject("MainGame");
        Object.DontDestroyOnLoad(mainObj);
        mainObj.AddComponent<MainGame>();
    }
}
