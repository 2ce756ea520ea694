/*
 * Counts the score up with elapsed time, shows it, raises the static enemy speed in steps, and
 * stores a new high score. Score rises by 10 per second of scaled time, so boost (time scale 2)
 * doubles the rate and pause stops it. Each level change fires while Score lies inside a 20-point
 * window above its threshold. levelup then shows the level panel, and the sound if music is on,
 * for two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class score : MonoBehaviour
{
    public static float Score;
    public TextMeshPro scoreText;
    public TextMeshPro level;
    public GameObject levelpanel;
    private float savedHighScore;
    

    public GameObject levelupaudio;
    

    /// <summary>
    /// Each run starts at level 1's enemy speed. The stored high score is read only here; a missing
    /// key gives 0.
    /// </summary>
    void Awake()
    {
        Score = 0;
        enemymove.movespeed = 90;
        savedHighScore = PlayerPrefs.GetFloat("highscore");
     
    }
    IEnumerator levelup()
    {
        if (start.musicactive)
        {
            levelupaudio.SetActive(true);
        }

        levelpanel.SetActive(true);
        // WaitForSeconds uses scaled time, so this wait stretches while the game is paused.
        yield return new WaitForSeconds(2);
        levelpanel.SetActive(false);
        levelupaudio.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        Score += Time.deltaTime * 10;
        scoreText.text = Score.ToString("0");

        // At 10 points per second the window lasts about two seconds, so these steps run on many
        // frames in a row, and each of those frames starts another levelup.
        if (Score > 500 && Score <= 520 )
        {
            enemymove.movespeed = 80;
            level.text = "2";
            StartCoroutine(levelup());
        }
        if (Score > 1000 && Score <= 1020)
        {
            level.text = "3";
            StartCoroutine(levelup());
            enemymove.movespeed = 90;
        }
        if (Score > 1500 && Score <= 1520)
        {
            level.text = "4";
            StartCoroutine(levelup());
            enemymove.movespeed = 100;
        }

        if (Score > 2000 && Score <= 2020)
        {
            level.text = "5";
            StartCoroutine(levelup());
            enemymove.movespeed = 110;
        }
        if (Score > 2500 && Score <= 2520)
        {
            level.text = "6";
            StartCoroutine(levelup());
            enemymove.movespeed = 125;
        }
        if (Score > 3500 && Score <= 3520)
        {
            level.text = "7";
            StartCoroutine(levelup());
            enemymove.movespeed = 135;
        }
        if (Score > 4500 && Score <= 4520)
        {
            level.text = "8";
            StartCoroutine(levelup());
            enemymove.movespeed = 150;
        }
        if (Score > 5500 && Score <= 5520)
        {
            level.text = "9";
            StartCoroutine(levelup());
            enemymove.movespeed = 180;
        }

        // savedHighScore is only read in Awake, so once it is passed the new score is written on
        // every frame.
        if (savedHighScore < Score)
        {
            PlayerPrefs.SetFloat("highscore",Score);
        }

    }
}
