/*
 * Runs the in-game pause, restart and exit controls, and keeps the music toggle in step with the
 * static start.musicactive flag that the menu scene also reads and writes. gamepause flips the
 * static pause flag that Spaceship checks before boosting, and it freezes or restores
 * Time.timeScale along with that flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class manager : MonoBehaviour
{
    public static float scor;
    public GameObject pausepanel;
    public GameObject overmenu;
    public static bool pause;
    public static bool pausemenu;
    public GameObject pausebutton;
    public GameObject music;
    public GameObject boosterbutton;
    public GameObject toggle;
    // Start is called before the first frame update
    void Start()
    {
        // pause is static, so a run left while paused would start with it still set.
        pause = false;
        // The toggle is set from the shared flag before any user change, so the level opens with
        // the menu's music choice.
        if(start.musicactive == false)
        {
            toggle.GetComponent<Toggle>().isOn = false;
            music.SetActive(false);
        }
        else
        {
            toggle.GetComponent<Toggle>().isOn = true;
        }
        
        
    }

    // Update is called once per frame
    void Update()
    {

    }
 
    public void Toggle_change(bool newvalue)
    {
        music.SetActive(newvalue);
        start.musicactive = newvalue;
    }
    public void ConfirmExit()
    {
        Debug.Log("exit");
        SceneManager.LoadScene(0);

    }
    public void Resetlevel()
    {

        overmenu.SetActive(false);
        // Time.timeScale is global and survives a scene load, so it is set back to 1 before
        // reloading; otherwise a run restarted from a frozen game-over screen would start frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene(Application.loadedLevel);
    }
    public void gamepause() {
        boosterbutton.SetActive(false);
        if (pause == false)
        {
            pause = true;
            Time.timeScale = 0;
            pausepanel.SetActive(true);

        }
        else
        {
            boosterbutton.SetActive(true);
            pause = false;
            Time.timeScale = 1;
            pausepanel.SetActive(false);

        }
        
    }
    public void gomenu()
    {
        SceneManager.LoadScene(0);

    }
}
