/*
 * Reference-counts one directional light per layer: each CreatePetLight adds a user and builds the
 * light if it is missing, and each DestoryPetLight drops one user and destroys the light when the
 * last user leaves.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lights that show pets in windows: one directional light per layer, kept while any pet on
/// that layer asks for it.
/// </summary>
public static class PetLightMgr
{
    private static Dictionary<GameLayer, Light> s_Lights = new Dictionary<GameLayer, Light>();
    private static Dictionary<GameLayer, int> s_Users = new Dictionary<GameLayer, int>();

    public static void CreatePetLight(GameLayer layer)
    {
        int nUsers;
        // TryGetValue leaves 0 for a new layer, so the first call stores 1.
        s_Users.TryGetValue(layer, out nUsers);
        s_Users[layer] = nUsers + 1;

        Light light;
        // A light destroyed elsewhere compares equal to null in Unity, so it is built again here.
        if (!s_Lights.TryGetValue(layer, out light) || light == null)
        {
            GameObject lightObj = new GameObject("PetLight_" + layer);
            lightObj.transform.rotation = Quaternion.Euler(30f, 150f, 0f);
            light = lightObj.AddComponent<Light>();
            light.type = LightType.Directional;
            light.cullingMask = 1 << (int)layer;
            s_Lights[layer] = light;
        }
    }

    public static void DestoryPetLight(GameLayer layer)
    {
        int nUsers;
        // A layer that was never created, or is already fully released, is ignored.
        if (!s_Users.TryGetValue(layer, out nUsers))
        {
            return;
        }
        // After two creates and two destroys, the first destroy drops the count to 1, and the
        // second removes the entry and the light.
        if (nUsers > 1)
        {
            s_Users[layer] = nUsers - 1;
            return;
        }
        s_Users.Remove(layer);
        Light light;
        if (s_Lights.TryGetValue(layer, out light))
        {
            s_Lights.Remove(layer);
            if (light != null)
            {
                Object.Destroy(light.gameObject);
            }
        }
    }
}
