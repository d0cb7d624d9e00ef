/*
 * Destroys its object a set delay after every camera stops rendering it.
 */
using UnityEngine;
public class RemoveInvisible : MonoBehaviour {
  
  [SerializeField]
  private float delayInSeconds = 10;

  void OnBecameInvisible() {
    Destroy(gameObject, delayInSeconds);
  } 
}
