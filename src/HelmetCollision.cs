/*
 * Lets a helmet absorb one hit: the first collision that knocks out a wall or a human destroys the
 * helmet object and this component.
 */
using UnityEngine;

public class HelmetCollision : MonoBehaviour {
    public GameObject helmetObject;

    void OnCollisionEnter2D(Collision2D collision) {
        if (KnockOut(collision.gameObject)) {
            Destroy(helmetObject);
            Destroy(this);
        }
    }

    // Knocks out a wall (layer 9) or human (layer 11); returns false for anything else.
    public static bool KnockOut(GameObject obstacle) {
        if (obstacle.layer == 9) {
            // GetComponentInParent checks the object itself and then its parents; without a
            // WallScript the object is only deactivated.
            WallScript wall = obstacle.transform.GetComponentInParent<WallScript>();
            if (wall) wall.DestroyCallback(); else obstacle.SetActive(false);
            return true;
        }
        if (obstacle.layer == 11) {
            Human human = obstacle.GetComponent<Human>();
            if (human) human.DestroyCallback(); else obstacle.SetActive(false);
            return true;
        }
        return false;
    }
}
