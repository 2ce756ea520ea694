/*
 * Drives the main menu: each button handler shows one panel and hides the menu buttons it would
 * overlap, and the matching close handler shows them again. Update copies the static musicactive
 * flag onto the toggle and music object every frame, so a change made in the level scene shows
 * here too. LoadLevel starts an asynchronous scene load that fills a progress slider, and it
 * resets the time scale in case a paused or ended run left it at 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
public class start : MonoBehaviour
{
    public GameObject loadingScreen;
    public Slider slider;
    public GameObject aboutscreen;
    public GameObject startbutton;
    public GameObject scorebutton;
    public GameObject music;
    public GameObject scorescreen;
    public GameObject aboutbutton;
    public TextMeshProUGUI score;
    public Toggle musictoggle;
    public GameObject scroll;
    public float highScore;
    /// <summary>
    /// Static, so the choice lasts across scene loads and is shared with the in-game manager; it
    /// starts true.
    /// </summary>
    public static bool musicactive = true;
    public int helpactive;
    public GameObject helpbutton;
    public GameObject musicbutton;
    public GameObject sharebutton;
    public GameObject quitebutton;


    // Start is called before the first frame update
    public void Start()
    {


    }
    /// <summary>
    /// ShowHelp and helpclose leave the start and score buttons as they are, unlike the other
    /// panels.
    /// </summary>
    public void ShowHelp()
    {
        sharebutton.SetActive(false);
        helpbutton.SetActive(false);
        scroll.SetActive(true);
        musicbutton.SetActive(false);
        aboutbutton.SetActive(false);
        quitebutton.SetActive(false);

    }
    public void helpclose() {
        sharebutton.SetActive(true);
        helpbutton.SetActive(true);
        scroll.SetActive(false); 
        musicbutton.SetActive(true);
        aboutbutton.SetActive(true);
        quitebutton.SetActive(true);

    }
    // Update is called once per frame
    private void Update()
    {
        if (musicactive)
        {
            musictoggle.isOn = true;
            music.SetActive(true);
        }
        else
        {
            musictoggle.isOn = false;
            music.SetActive(false);
        }



    }
    public void LoadLevel(int sceneIndex)
    {
        StartCoroutine(LoadAsynchronously(sceneIndex));

        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
    }
    public void highscore()
    {
        scorescreen.SetActive(true);
        // The key is written by the score script during play; a missing key gives 0.
        highScore = PlayerPrefs.GetFloat("highscore");
        score.text = highScore.ToString("0");
        scorebutton.SetActive(false);
        startbutton.SetActive(false);
        aboutbutton.SetActive(false);
        helpbutton.SetActive(false);
        quitebutton.SetActive(false);

    }
    public void highscoreoff()
    {
        scorescreen.SetActive(false);
        startbutton.SetActive(true);
        scorebutton.SetActive(true);
        aboutbutton.SetActive(true);
        helpbutton.SetActive(true);
        quitebutton.SetActive(true);
    }
    public void Toggle_change(bool newvalue)
    {
        musicactive = newvalue;
        music.SetActive(newvalue);
    }
    public void about()
    {
        aboutscreen.SetActive(true);
        scorebutton.SetActive(false);
        startbutton.SetActive(false);
        aboutbutton.SetActive(false);
        musicbutton.SetActive(false);
        sharebutton.SetActive(false);
        helpbutton.SetActive(false);
        quitebutton.SetActive(false);

    }
    public void aboutclose()
    {
        aboutscreen.SetActive(false);
        scorebutton.SetActive(true);
        startbutton.SetActive(true);
        aboutbutton.SetActive(true);
        musicbutton.SetActive(true);
        sharebutton.SetActive(true);
        helpbutton.SetActive(true);
        quitebutton.SetActive(true);

    }
    public void quite()
    {
        // Application.Quit has no effect when running in the editor.
        Application.Quit();
    }
     IEnumerator  LoadAsynchronously(int sceneIndex)
     {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);

        loadingScreen.SetActive(true);

        while (!operation.isDone)
        {
            // Unity reports load progress only up to 0.9 before scene activation, so the value is
            // divided by 0.9 to fill the slider; for example, 0.45 shows as 0.5.
            float progress = Mathf.Clamp01(operation.progress / .9f);

            slider.value = progress;

            yield return null;
        }
     }
}
