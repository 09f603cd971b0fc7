/*
 * Drives the boss enemy: it patrols a platform and turns back at ledges, throws a pair of saws on
 * a timer, and keeps its health in a static field that getHealth exposes without needing an
 * instance. Damage and healing are divided by 100 before being applied, and the object is
 * destroyed once health reaches zero.
 */
using UnityEngine; 

public class EnemyBoss : MonoBehaviour
{
    public GameObject sawBullet;

    private float maxHealth = 2f;
    private float speed = 2f;
    /// <summary>
    /// Static, so every instance reads and writes this same value.
    /// </summary>
    private static float health = 2.0f;
    public float spawnRate = 3f;
    private float randomX;
    private Vector2 spawnLocation;
    private bool movingRight = true;
    private float nextSpawn;

    public GameObject bldRocks;

    public Transform groundDetection;
    public float distance;

    void Start()
    {
        // Health is shared statically, so it is restored whenever a boss appears again.
        health = maxHealth;
    }

    void Update()
    {
        transform.Translate(Vector2.right * speed * Time.deltaTime);

        RaycastHit2D groundInfo = Physics2D.Raycast(groundDetection.position, Vector2.down, distance);
        // No collider under groundDetection within distance means a ledge, so the boss rotates 180
        // degrees about y and toggles movingRight; Translate moves along local right, so the
        // rotation reverses its travel.
        if (groundInfo.collider == false)
        {
            if (movingRight == true)
            {
                transform.eulerAngles = new Vector3(0, -180, 0);
                movingRight = false;
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
                movingRight = true;
            }
        }

        // Every spawnRate seconds the giant mace throws two saw
        // blades in the direction it is moving.
        if (Time.time > nextSpawn)
        {
            nextSpawn = Time.time + spawnRate;

            // The static saw direction is set before instantiating so each new saw copies it in
            // its Start; spawn points are taken from the object named MaceBoss, 3 units to the
            // right when facing right or 1 unit to the left otherwise, and 0.8 above and below.
            if (movingRight)
            {
                saw.goingRight(movingRight);
                Instantiate(sawBullet, new Vector2(GameObject.Find("MaceBoss").transform.localPosition.x + 3f, GameObject.Find("MaceBoss").transform.localPosition.y + 0.8f), default);
                Instantiate(sawBullet, new Vector2(GameObject.Find("MaceBoss").transform.localPosition.x + 3f, GameObject.Find("MaceBoss").transform.localPosition.y - 0.8f), default);
            }
            else
            {
                saw.goingRight(movingRight);
                Instantiate(sawBullet, new Vector2(GameObject.Find("MaceBoss").transform.localPosition.x - 1f, GameObject.Find("MaceBoss").transform.localPosition.y + 0.8f), default);
                Instantiate(sawBullet, new Vector2(GameObject.Find("MaceBoss").transform.localPosition.x - 1f, GameObject.Find("MaceBoss").transform.localPosition.y - 0.8f), default);
            }

        }
    }

    public void TakeDamage(float damage) {
        // Example: a bullet's damage of 1 becomes 0.01, so starting from 2.0 it takes 200 hits to
        // bring health to zero.
        damage /= 100.0f;

        health -= damage;

        Instantiate(bldRocks, transform.position, Quaternion.identity);

        if (health <= 0)
        {
            Instantiate(bldRocks, transform.position, Quaternion.identity);
            Destroy(this.gameObject);
        }
    }

    public void HealDamage(float heal)
    {
        if (health < maxHealth)
        {
            heal /= 100.0f;

            health += heal;
            Instantiate(bldRocks, transform.position, Quaternion.identity);
            Debug.Log("Healed by " + heal);
        }
    }

    public static float getHealth() { return health; }
}
