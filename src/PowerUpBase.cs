/*
 * Timed effect component: it finds the player's Chicken and calls OnAdd, then each frame advances
 * its clock and calls UpdatePowerUp, removing itself once lifeTime is reached unless isEndless is
 * set.
 */
using UnityEngine;

public class PowerUpBase : MonoBehaviour {
    [HideInInspector] public bool isEndless = false;
    private float time = 0;
    protected Chicken chicken;

    [HideInInspector] public float lifeTime = 5.0f;

    // Use this for initialization
    protected void Start() {
        chicken = GameObject.FindGameObjectWithTag("Player").GetComponent<Chicken>();
        OnAdd();
    }

    // Update is called once per frame
    protected void Update() {
        time += Time.deltaTime;
        UpdatePowerUp();
        if (time >= lifeTime && !isEndless) {
            OnRemove();
            // Destroys only this component; the GameObject stays.
            Destroy(this);
        }
    }

    public float TimeLeft()
    {
        return Mathf.Max(lifeTime - time, 0);
    }

    public void ResetTime()
    {
        // Restarting the clock gives a full lifeTime again.
        time = 0;
    }

    public virtual void UpdatePowerUp() { }
    public virtual void OnAdd() { }
    public virtual void OnRemove() { }
}
