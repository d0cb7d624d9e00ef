using UnityEngine;

public class WallScript : MonoBehaviour {
    public void DestroyCallback() {
        // Collected first, since each Drop detaches its piece from the wall.
        foreach (TestDrop piece in GetComponentsInChildren<TestDrop>()) {
            piece.Drop();
        }
        gameObject.SetActive(false);
    }
}
