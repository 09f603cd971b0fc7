using UnityEngine;

public class saw : MonoBehaviour
{
    private float speed = 4f;

    /// <summary>
    /// Set by EnemyBoss just before each throw.
    /// </summary>
    public static bool right;

    private bool movingRight; // the direction this saw was thrown in

    void Start()
    {
        // Copied once at spawn, so later calls to goingRight affect only saws created afterwards.
        movingRight = right;
    }

    void Update()
    {
        if(movingRight)
        {
            transform.Translate(Vector2.right * speed * Time.deltaTime);
        } else
        {
            transform.Translate(Vector2.left * speed * Time.deltaTime);
        }
    }

    /*
     * Method is providing which direction the next thrown saw should move.
     */
    public static void goingRight(bool direct)
    {
        right = direct;
    }


    /*
     * This method destroys the saw in collision with ground tag.
     */
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("tagGround"))
        {
            Destroy(this.gameObject);
        }
    }
}
