/*
 * Forwards each trigger entry to OnSensorEnter subscribers, passing the entering object; with no
 * subscribers it does nothing.
 */
using UnityEngine;

public class Sensor : MonoBehaviour {
    public delegate void OnSensorEnterDelegate(GameObject obj);
    public event OnSensorEnterDelegate OnSensorEnter;

    private void OnTriggerEnter2D(Collider2D collision) {
        if (OnSensorEnter != null) OnSensorEnter(collision.gameObject);
    }
}
