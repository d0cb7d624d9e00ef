/*
 * Holds two audio clips, one for power-ups and one for hits.
 */
using UnityEngine;

public class HitSounds : MonoBehaviour {
    public AudioClip powerup;
    public AudioClip hitSound;
}
