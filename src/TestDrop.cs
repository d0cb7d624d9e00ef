/*
 * Held object that stays out of physics until Drop detaches it and throws it up spinning.
 */
using UnityEngine;

public class TestDrop : MonoBehaviour {
  public void Start () {
      Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();
      // Keeps the body out of physics while it hangs on its parent.
      rigidbody.simulated = false;
  }

  public void Drop () {
      // Unparenting first lets the body move on its own.
      transform.parent = null;
      Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();
      rigidbody.bodyType = RigidbodyType2D.Dynamic;
      rigidbody.velocity = Vector2.up * 5.0f;
      rigidbody.angularVelocity = 500.0f;
      rigidbody.angularDrag = 0.3f;
      rigidbody.simulated = true;
      BoxCollider2D collider = GetComponent<BoxCollider2D>();
      // A solid collider lets it bounce off things instead of passing through.
      collider.isTrigger = false;

      // Removes the thrown object ten seconds later.
      Destroy(gameObject, 10);
  }
}
