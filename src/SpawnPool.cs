using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses hidden instances of a prefab before loading a new one
/// </summary>
public class SpawnPool
{
    private const string EffectPath = "Prefab/Game/Effect/";

    private readonly MonoBehaviour owner;
    private readonly List<Transform> instances = new List<Transform>();

    public SpawnPool(MonoBehaviour owner)
    {
        this.owner = owner;
    }

    /// <summary>
    /// A hidden instance of that name, or a new one of path + name, shown under parent
    /// </summary>
    public Transform Spwan(string prefabName, Transform parent, Vector3 localPos, Quaternion rot, string path)
    {
        var instance = instances.Find(item => item != null && item.name == prefabName && !item.gameObject.activeSelf);
        if (instance == null)
        {
            instance = Object.Instantiate(ResourceManager.Load<GameObject>(path + prefabName)).transform;
            instances.Add(instance);
        }

        instance.parent = parent;
        instance.localPosition = localPos;
        instance.localScale = Vector3.one;
        instance.gameObject.SetActive(true);
        return instance;
    }

    /// <summary>
    /// An effect that goes back to the pool after lifeTime seconds
    /// </summary>
    public Transform DoSpawnNew(string prefabName, Transform parent, Vector3 localPos, float lifeTime)
    {
        var instance = Spwan(prefabName, parent, localPos, Quaternion.identity, EffectPath);
        owner.StartCoroutine(YieldDespawn(instance, lifeTime));
        return instance;
    }

    private IEnumerator YieldDespawn(Transform instance, float lifeTime)
    {
        yield return new WaitForSeconds(lifeTime);
        instance.gameObject.SetActive(false);
    }
}
