using UnityEngine;
using TMPro;

public class gameover : MonoBehaviour
{
    public static float gscore, hscore;
    public TextMeshProUGUI gscorep, hscorep;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame; GetFloat returns 0 while no highscore is stored.
        gscore = score.Score;
        gscorep.text = gscore.ToString("0");
        hscore = PlayerPrefs.GetFloat("highscore");
        hscorep.text = hscore.ToString("0");
    }
}
