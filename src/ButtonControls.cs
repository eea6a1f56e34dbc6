using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
/// <summary>
/// Main menu controls; also chains the intro track into its loop once the intro has stopped.
/// </summary>
public class ButtonControls : MonoBehaviour
{
    public AudioSource ad;
    public AudioSource adl;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void LateUpdate()
    {
        // Checked every frame; adl.Play runs only once neither source is playing, so the loop
        // restarts each time it has ended.
        if (!ad.isPlaying && !adl.isPlaying)
        {
            adl.Play();
        }
    }

    public void start()
    {
        SceneManager.LoadScene(1);
    }

    public void restart()
    {
        // Same three keys and values as DialogueManager.goMenu; keep them in step.
        PlayerPrefs.SetInt("Day",1);
        PlayerPrefs.SetInt("csc",0);
        PlayerPrefs.SetInt("Ignores",0);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
