using System.Collections;
using UnityEngine;

/// <summary>
/// Loads a stage scene by name. The old scene goes with the load; the new scene's root carries the
/// CSceneBehaviour (CSceneBehaviour.Current) that the callers add their scene script to.
/// </summary>
public class SceneLoader
{
    public static IEnumerator LoadStageScene(string sceneName)
    {
        Application.LoadLevel(sceneName);
        // The level is loaded at the end of this frame.
        yield return null;

        GameObject root = GameObject.Find(sceneName);
        if (root == null)
        {
            Debug.LogError("SceneLoader LoadStageScene, scene can not be loaded: " + sceneName);
            yield break;
        }
        if (root.GetComponent<CSceneBehaviour>() == null)
        {
            root.AddComponent<CSceneBehaviour>();
        }
    }
}
