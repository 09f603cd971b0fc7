using UnityEngine;

public class HealthBarE : MonoBehaviour
{
    Vector3 localScale;

    void Start()
    {
        localScale = transform.localScale;  // current value of scale vector
    }

    /// <summary>
    /// Health maps straight to x scale, 2 at full and 0 when dead; y and z keep their start values.
    /// </summary>
    void Update()
    {
        // Modifies X dimension of the health bar by changing localScale X proportionally to the decreasing
        // health property in the EnemyBoss script.
        localScale.x = EnemyBoss.getHealth();

        // Sets the localScale to modified value.
        transform.localScale = localScale;
    }
}
