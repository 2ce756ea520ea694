/*
 * Controls the player's fish: the device's tilt sets a horizontal velocity applied in FixedUpdate,
 * and a held boost button doubles Time.timeScale while draining a slider meter. Trigger contacts
 * drive the rest: enemies either cost a life or end the run, boost pickups refill the meter, and
 * life pickups add a life up to three, shown by entries of the fish array and a shield. The static
 * hit flag marks a finished run so the boost code keeps time frozen, and first-time hints are
 * gated by PlayerPrefs keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Spaceship : MonoBehaviour
{
    private float moveSpeed = 100f;
    private Rigidbody2D rb;
    public GameObject gameOverScreen;
    public GameObject pauses;
    private float dirX;
    private bool boostactive;
    public Slider boostprogress;
    private float time;
    public bool onpressbutton;
    public GameObject boostbutton;
    public static int life;

    public GameObject[] fish;

    public GameObject helpobject;
    public int phelp;
    public GameObject boosterobject;
    public GameObject fishhelp;
    public GameObject avoid;
    public GameObject particle;
    public GameObject shield;

    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1;
        rb = GetComponent<Rigidbody2D>();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // hit and life are static and outlive the scene, so they are cleared for each new run.
        hit = false;
        life = 0;
    }

    // Update is called once per frame
    void Update()
    {
            // PlayerPrefs.GetInt gives 0 for a missing key, so the hints show on the first run
            // only; the key is set before the coroutine starts so later frames do not start it
            // again.
            phelp = PlayerPrefs.GetInt("help");
            if (phelp == 0)
            {
                PlayerPrefs.SetInt("help", 1);
                StartCoroutine(help());
            }
            // The tilt reading is scaled by 200 here and used as a velocity in FixedUpdate, not as
            // a direct position change.
            dirX = Input.acceleration.x * moveSpeed * 2;
            // The clamp corrects the position after physics has moved the fish, keeping x between
            // -20 and 13.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, -20f, 13f), transform.position.y, transform.position.z); //boundry for fish

            if (onpressbutton && manager.pause == false) //boost mode, on hold while paused
            {
                if (boostprogress.value > 0)
                {
                    particle.SetActive(true);
                    if (hit == false)
                    {

                        Time.timeScale = 2;

                        //controlling boost duration: the meter drops a fixed 0.3 per frame, not per second
                        boostprogress.value = boostprogress.value - 0.3f;
                    }
                    else
                    {
                        // After a game over, holding boost must not restart time, so it is kept at
                        // 0.
                        Time.timeScale = 0;
                    }
                }
                else
                {
                    particle.SetActive(false);
                    if (hit == false)
                    {
                        Time.timeScale = 1;
                    }
                    else
                    {
                        Time.timeScale = 0;
                    }
                   
                }
            }
        
    }

    IEnumerator help()
    {
        helpobject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        helpobject.SetActive(false);

        avoid.SetActive(true);
        yield return new WaitForSeconds(1);
        avoid.SetActive(false);

        fishhelp.SetActive(true);
        yield return new WaitForSeconds(1);
        fishhelp.SetActive(false);
    }

    IEnumerator boosterhelp()
    {
        boosterobject.SetActive(true);
        yield return new WaitForSeconds(2);
        boosterobject.SetActive(false);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        if(collision.tag == "enemy")  //fish dies when hits enemy
        {
            
            // With no spare lives the contact ends the run; otherwise the enemy is hidden and one
            // life is spent. For example, life 2 drops to 1 and fish[1] is hidden.
            if(life <=0 )
            {
                hit = true;
                manager.pausemenu = false;
                Time.timeScale = 0;
                gameOverScreen.SetActive(true);
                pauses.SetActive(false);
                boostbutton.SetActive(false);
                helpobject.SetActive(false);
                avoid.SetActive(false);
                fishhelp.SetActive(false);            
            }
            else
            {
                collision.gameObject.SetActive(false);
                life--;
                if(life <= 0)
                {
                    shield.SetActive(false);
                }
                fish[life].SetActive(false);
            }
        }
        else if(collision.tag == "boost")  //boost pickup refills the boost meter
        {
            boostprogress.value = boostprogress.value + 33.33f;

            if(PlayerPrefs.GetInt("help2") == 0)
            {
                StartCoroutine(boosterhelp());
                PlayerPrefs.SetInt("help2", 1);
            }
           
            collision.gameObject.SetActive(false);
        }
        else if(collision.tag == "life")
        {
            shield.SetActive(true);
            // Life is capped at 3, and at the cap the pickup is left active. Below the cap, for
            // example, life 0 becomes 1 and shows fish[0]. The shield turns on even at the cap.
            if(life<3)
            {
                life++;
                fish[life - 1].SetActive(true);
                Debug.Log("hit");
                collision.gameObject.SetActive(false);
            }
            
        }

    }
    public void onpress()
    {
        time = Time.deltaTime;
        onpressbutton = true;
    }
    public void onrelease()
    {
        particle.SetActive(false);
        onpressbutton = false;
        Time.timeScale = 1;
    }

    public static bool hit = false;

    private void FixedUpdate()
    {
        rb.velocity = new Vector2(dirX, 0f);
    }
}
