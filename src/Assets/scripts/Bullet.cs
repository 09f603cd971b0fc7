using UnityEngine;

public class Bullet : MonoBehaviour
{
    private int x;

    private float bulletSpeed = 8f;
    private int ttl = 2;
    private int damage = 1;


    /*
     * This Start() method is being called right when Bullet instance is created.
    */
    void Start()
    {
        // Direction is read once at spawn, so the bullet keeps its course even if the player turns
        // afterwards.
        x = (PlayerControl.playerDirection == Direction.Right) ? 1 : -1;

        // Used to destroy projectile after a certain amount of time
        Invoke("DestroyObject", ttl);
    }

    /*
    * This Update() method is being called every frame.
    */
    void Update()
    {
        // Move projectile
        transform.Translate(new Vector2(x * Time.deltaTime * bulletSpeed, 0));
    }


    /*
     * This function is responsible for getting the information needed for collision with the bullet.
    */
    void OnTriggerEnter2D(Collider2D collision)
    {

        // Decreases the health of the enemy by damage amount.
        if (collision.gameObject.tag.Equals("Enemy"))
        {
            collision.GetComponent<EnemyMaceLive>().TakeDamage(damage);
        }

        // Destroys the saw by the bullet's collision.
        if (collision.gameObject.tag.Equals("tagSaw"))
        {
            Destroy(collision.gameObject);
            // Destroy takes effect at the end of the frame, so the second call below does no harm.
            DestroyObject();
        }

        // Decreases the boss's health by damage amount.
        if (collision.gameObject.tag.Equals("tagBoss"))
        {
            // EnemyBoss divides damage by 100, so each hit removes 0.01 of the boss's 2 health.
            collision.GetComponent<EnemyBoss>().TakeDamage(damage);
        }

        // Destroys the bullet.
        DestroyObject();
    }

    /*
    * This is method is responsible for destroying the bullet.
    */
    private void DestroyObject()
    {

        Destroy(transform.gameObject);
    }
}
