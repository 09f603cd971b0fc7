using UnityEngine;

public class GrassCliffVisibility : MonoBehaviour
{
    private float altTimeRate = 10f;

    private float nextAlt;

    void Start()
    {

    }

    void Update()
    {
        // Every altTimeRate seconds the object's y and z positions are mirrored,
        // moving it out of view and back again.
        if (Time.time > nextAlt)
        {
            nextAlt = altTimeRate + Time.time;
            // Negating y and z twice restores the original spot, so the object alternates every 10
            // seconds.
            transform.position = new Vector3(this.transform.position.x, this.transform.position.y * -1, this.transform.position.z * -1);
        }
    }
}
