using UnityEngine;

public class saw : MonoBehaviour
{
    private float speed = 4f;

    public static bool right;

    void Start()
    {
        
    }

    void Update()
    {
        if(right)
        {
            transform.Translate(Vector2.right * speed * Time.deltaTime);
        } else
        {
            transform.Translate(Vector2.left * speed * Time.deltaTime);
        }
    }

    /*
     * Method is providing which direction the saw should move.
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
