/*
 * Loads three clips from Resources and plays them through one shared AudioSource, so each
 * playsound call replaces whatever is playing; playsound depends on Start having already assigned
 * audioSrc.
 */
using UnityEngine;

public class soundmanager : MonoBehaviour
{
    // Sound clips...
    public static AudioClip jumpsound, shootsound, runsound; 
    public static AudioSource audioSrc;

    // Start is called before the first frame update
    void Start()
    {
        jumpsound = Resources.Load<AudioClip>("jump");

        shootsound = Resources.Load<AudioClip>("hit");

        runsound = Resources.Load<AudioClip>("run");

        audioSrc = GetComponent<AudioSource>();
    }

    /*
     * Method plays the sound clip with the given name.
     */
    public static void playsound(string clip)
    {
       // Names other than jump, hit or run are ignored, and "hit" plays the shoot clip.
       switch(clip)
        {
            case "jump": 
                audioSrc.clip = jumpsound;
                audioSrc.Play();
                break;
            case "hit":
                audioSrc.clip = shootsound;
                audioSrc.Play();
                break;
            case "run":
                audioSrc.clip = runsound;
                audioSrc.Play();
                break;
            default: break;
        }
    }
}
