using UnityEngine;

public class PersistentSingleton<T> : Singleton<T> where T : MonoBehaviour
{
    // The first copy is kept across scenes; a copy that a later scene brings is destroyed.
    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
        if (instance == this)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
