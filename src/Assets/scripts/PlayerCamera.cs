using UnityEngine;

/// <summary>
/// Follows the object named Player, found by name every frame, with no smoothing or offset.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
    /*
     * Represents camera's path in tutorial and level 1.
     */
    void Update()
    {
        // We need to track player with a camera, therefore we get the x and y locations from player and map them into camera.
        var playerX = GameObject.Find("Player").transform.localPosition.x;
        var playerY = GameObject.Find("Player").transform.localPosition.y;

        // We need to keep z axis the same as it is because player is in 0 coordinate.
        transform.localPosition = new Vector3(playerX, playerY, -1f);
    }
}
