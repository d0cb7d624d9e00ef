/*
 * Collectible powerup pickup: when an object tagged Player touches it, it creates a copy of
 * powerupPrefab under that object's PowerupSocket child, swapping out any copy with the same name,
 * and reports the change to GameplayStats. Start caches GameplayStats and the pickup's starting
 * scale. Update shrinks the pickup while any powerup is active and regrows it otherwise, and
 * pickup is refused until it is back above 75% of that scale. OnSpawn restarts the child particle
 * systems.
 */
using UnityEngine;

public class PowerUP : MonoBehaviour, IPooled
{
    [SerializeField] private GameObject powerupPrefab;
    private GameplayStats gameplayStats;
    [SerializeField] private Transform particles;
    private Vector3 baseScale;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            // Compares magnitudes, so a pickup still regrowing after a powerup ends cannot be
            // collected yet.
            if(gameplayStats.IsPowerupActive() || this.transform.localScale.magnitude < baseScale.magnitude * 0.75f)
            {
                return;
            }

            GameObject powerupSocket = collision.gameObject.transform.Find("PowerupSocket").gameObject;

            GameObject localPower = Instantiate(powerupPrefab);
            // Instantiate appends "(Clone)" to the name, so copying the prefab name lets the Find
            // below match an earlier copy.
            localPower.name = powerupPrefab.name;

            var oldPower = powerupSocket.transform.Find(powerupPrefab.name);

            if(oldPower)
            {
                Destroy(oldPower.gameObject);
                gameplayStats.PowerupDeactivated(powerupPrefab.name);
            }

            gameplayStats.PowerupActivated(powerupPrefab.name);

            localPower.transform.SetParent(powerupSocket.transform, false);
            localPower.transform.localPosition = Vector3.zero;
            // Disabling the pickup first stops it from triggering again.
            this.gameObject.SetActive(false);
            AudioSource audioSource = GameObject.Find("SFX").GetComponent<AudioSource>();
            HitSounds hitSounds = audioSource.GetComponent<HitSounds>();
            audioSource.PlayOneShot(hitSounds.powerup);
            this.ShowPopup();
        }
    }

    protected void ShowPopup()
    {
        PopupController popupController = GameObject.Find("UICanvas").GetComponent<PopupController>();
        Sprite sprite = this.GetComponent<SpriteRenderer>().sprite;
        popupController.ShowPowerupPopup(sprite);
    }
    // Start is called before the first frame update
    void Start()
    {
        gameplayStats = GameObject.Find("GameplayStats").GetComponent<GameplayStats>();
        baseScale = this.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if(gameplayStats.IsPowerupActive())
        {
            // Vector3.Lerp clamps t to 1, so at 60 fps (t about 0.33) each frame closes a third of
            // the remaining gap.
            this.transform.localScale = Vector3.Lerp(this.transform.localScale, Vector3.zero, Time.deltaTime * 20f);
        } else {
            this.transform.localScale = Vector3.Lerp(this.transform.localScale, baseScale, Time.deltaTime * 20f);
        }
    }

    public void OnSpawn(ObjectPool pool)
    {
        if(particles)
        {
            foreach (Transform particle in particles)
            {
                var ps = particle.GetComponent<ParticleSystem>();
                if(ps)
                {
                    // Restarting resets each system and its children to time zero, so a reused
                    // pickup does not carry over old particles.
                    ps.Simulate(0, true, true);
                    ps.Play();
                }
            }
        }
    }
}
