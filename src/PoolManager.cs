using UnityEngine;

public class PoolManager : MonoBehaviour
{
    public static PoolManager instance;

    /// <summary>
    /// Pool of effects and prompts
    /// </summary>
    public SpawnPool poolEffect;

    private void Awake()
    {
        instance = this;
        poolEffect = new SpawnPool(this);
    }
}
