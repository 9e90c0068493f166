// Stands in for SimplePool, the object pool: Spawn reuses an inactive copy of the prefab or
// instantiates one, and activates it; Despawn deactivates a copy for reuse.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SimplePool
{
    // The copies made of each prefab; destroyed ones (== null, as Unity compares) are dropped.
    static readonly Dictionary<GameObject, List<GameObject>> copies = new Dictionary<GameObject, List<GameObject>>();

    public static T Spawn<T>(T prefab) where T : Component => Spawn(prefab.gameObject).GetComponent<T>();

    public static GameObject Spawn(GameObject prefab)
    {
        copies.Keys.Where(gone => gone == null).ToList().ForEach(gone => copies.Remove(gone));
        if (!copies.TryGetValue(prefab, out List<GameObject> made))
        {
            copies[prefab] = made = new List<GameObject>();
        }
        made.RemoveAll(copy => copy == null);
        GameObject spawned = made.Find(copy => !copy.activeSelf);
        if (spawned == null)
        {
            spawned = Object.Instantiate(prefab);
            made.Add(spawned);
        }
        spawned.SetActive(true);
        return spawned;
    }

    public static void Despawn(GameObject copy) => copy.SetActive(false);
}
