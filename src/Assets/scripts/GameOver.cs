/*
 * Waits three seconds after the scene starts, then loads build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    void Start()
    {
        Invoke("LoadTutorial", 3);
    }

    private void LoadTutorial()
    {
        SceneManager.LoadScene(0);
    }
}
