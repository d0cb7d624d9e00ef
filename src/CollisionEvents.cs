/*
 * Spawns a copy of a configured effect prefab at a given position: one prefab for a destroyed
 * wall, another for a light hit.
 */
using UnityEngine;

public class CollisionEvents : MonoBehaviour {
    [SerializeField] private GameObject wallDestroyEffect;
    [SerializeField] private GameObject lightCollisionEffect;

    public void WallDestroy(Vector3 position) {
        Instantiate(wallDestroyEffect).transform.position = position;
    }

    public void LightCollision(Vector3 position) {
        Instantiate(lightCollisionEffect).transform.position = position;
    }
}
