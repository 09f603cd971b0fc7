using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Patrolling enemy that walks until its ground ray misses, then turns; its health and slider range
/// come from the inspector.
/// </summary>
public class EnemyMaceLive : MonoBehaviour
{
    public float speed;
    public float distance;
    public float health;
    private float maxHealth;

    [HideInInspector]  // unity inspector
    public bool movingRight = true;  // by default it moves to right

    public GameObject bldRocks;

    public Slider healthSlider;  // health bar

    // Mace has ground detection.
    public Transform groundDetection;
    
    void Start()
    {
        // The inspector health is taken as the maximum, so the slider range and heal cap follow
        // each prefab's setting.
        maxHealth = health;

        healthSlider.maxValue = health;  // sets the max

        healthSlider.value = health; // sets the current over time
    }

    void Update()
    {
        healthSlider.value = health;

        // Health bar is flipped to match the mace's moving direction
        healthSlider.GetComponent<RectTransform>().localScale = (movingRight) ? new Vector2(1f, 1f) : new Vector2(-1f, 1f);
        
        // The mace always moves forward in its own facing direction.
        transform.Translate(Vector2.right * speed * Time.deltaTime);

        // To keep the mace from falling into the void, a ray is cast down to the ground,
        // and when no ground is found the object turns around.
        RaycastHit2D groundInfo = Physics2D.Raycast(groundDetection.position, Vector2.down, distance);
        if (groundInfo.collider == false)
        {
            if (movingRight)
            {
                // Rotating 180 degrees about y reverses the local right axis that Translate uses,
                // so the mace walks back.
                transform.eulerAngles = new Vector3(0, -180, 0);
                movingRight = false;
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
                movingRight = true;
            }
        }
    }

    /*
     * When the mace collides with the bullet it decreases the health to subtraction of its health
     * and the number that bullet contains as damage.
     */
    public void TakeDamage(int damage)
    {
        // The bldRocks effect spawns on every hit, and a second time on the killing one.
        health -= damage;

        Instantiate(bldRocks, transform.position, Quaternion.identity);
        
        // When the health is zero or less a mace is destroyed.
        if (health <= 0)
        {
            Instantiate(bldRocks, transform.position, Quaternion.identity);
            Destroy(this.gameObject);
        }
    }

    public void HealDamage(int heal)
    {
        if (health < maxHealth)
        {
            health += heal;
            Instantiate(bldRocks, transform.position, Quaternion.identity);
            Debug.Log("Healed by " + heal);
        }
    }

    public float getHealth() { return health; }
}
