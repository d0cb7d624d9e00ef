/*
 * Reuses copies of one prefab: Spawn takes the first live inactive instance or instantiates a new
 * one, places and activates it, then notifies each IPooled component.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour {
    [SerializeField] private GameObject prefab;

    private List<GameObject> instances = new List<GameObject>();

    public GameObject Spawn(Vector3 position) {
        GameObject obj = instances.Find(o => o && !o.activeSelf);
        if (obj == null) {
            obj = Instantiate(prefab);
            instances.Add(obj);
        }
        obj.transform.position = position;
        obj.SetActive(true);
        foreach (IPooled pooled in obj.GetComponents<IPooled>()) {
            pooled.OnSpawn(this);
        }
        return obj;
    }
}
