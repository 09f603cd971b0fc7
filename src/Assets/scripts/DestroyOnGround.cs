using UnityEngine;

public class DestroyOnGround : MonoBehaviour
{
    public GameObject bldRocks;

    /// <summary>
    /// Ground and boss hits are handled alike: the bldRocks effect spawns at this object's
    /// position, then the object is removed.
    /// </summary>
    public void OnCollisionEnter2D(Collision2D collision)
    {
        // Destroys the saw by collision with the ground.
        if (collision.gameObject.tag.Equals("tagGround"))
        {
            Instantiate(bldRocks, transform.position, Quaternion.identity);

            Destroy(this.gameObject);
        }

        // Destroys the saw by collision with the boss.
        if (collision.gameObject.tag.Equals("tagBoss"))
        {
            Instantiate(bldRocks, transform.position, Quaternion.identity);

            Destroy(this.gameObject);
        }
    }
}
