/*
 * Drives the in-game pause popup, the return to the start menu and a music toggle, reading the
 * saved "isMusicOn" flag at Start so the music and its icon match the choice made on the start
 * screen; ToggleMusic afterwards flips only the local flag, audio and sprite, and saves nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI; // Required for the Image component

public class ButtonScriptMainGame : MonoBehaviour
{
    public GameObject PausePopup;
    public AudioSource backgroundMusic;
    public bool isMusicOn;
    public Image onOffMusicIMG;
    public Sprite onIMG;
    public Sprite offIMG;

    public void Start()
    {
        // A missing key reads as 0, so the music starts paused; any value other than 0 or 1 leaves
        // the audio and icon as they were set in the scene.
        if (PlayerPrefs.GetInt("isMusicOn") == 0)
        {
            backgroundMusic.Pause();
            isMusicOn = false;
            onOffMusicIMG.sprite = offIMG;
        } else if (PlayerPrefs.GetInt("isMusicOn") == 1)
        {
            backgroundMusic.Play();
            isMusicOn = true;
            onOffMusicIMG.sprite = onIMG;
        }
    }
    public void ChangeToStart()
    {
        SceneManager.LoadScene("StartMenuScene");
    }

    public void openPause()
    {
        PausePopup.SetActive(true);
    }

    public void closePause()
    {
        PausePopup.SetActive(false);
    }

    public void ToggleMusic()
    {
        if (isMusicOn)
        {
            backgroundMusic.Pause();
            isMusicOn = false;
            onOffMusicIMG.sprite = offIMG;
        }
        else
        {
            backgroundMusic.Play();
            isMusicOn = true;
            onOffMusicIMG.sprite = onIMG;
        }
    }
    
}
