using UnityEngine;

/// <summary>
/// Removes the spawned effect object on a two-second delay.
/// </summary>
public class DestroyBlood : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        // It destroys the game object after two seconds.
        Destroy(this.gameObject, 2);
    }
}
