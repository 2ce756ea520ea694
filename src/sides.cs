/*
 * Scrolls a side-bound strip downward and, once it falls a fixed distance below the camera, moves
 * it to sit above the highest object tagged SideBound and spawns a new wave. Each wave always
 * holds one enemy at one of two side positions, facing by side, plus extra enemies past scores 500
 * and 1000, and a chance of a booster or extra-life pickup. The static score.Score drives those
 * thresholds.
 */
using UnityEngine;
public class sides : MonoBehaviour
{
    
    public float movespeed = 50;
    private GameObject[] SideBounds;
    private float cameraY;
    private float boundHeight;
    public GameObject boosterobject;
    public GameObject life;
    public GameObject[] enemies;
    public GameObject[] spawnPositions;

    void Awake()
    {
        SideBounds = GameObject.FindGameObjectsWithTag("SideBound");
        cameraY = Camera.main.transform.position.y;
        boundHeight = GetComponent<BoxCollider2D>().bounds.size.y;
    }

    // Update is called once per frame
    void Update()
    {
        Move();
        Reposition();
    }
    void Move()
    {
        Vector3 temp = transform.position;
        temp.y -= movespeed * Time.deltaTime;
        transform.position = temp;
    }

    void Reposition()
    {
        // cameraY is read once in Awake, so this test works against the camera's starting height,
        // not its current one.
        if (transform.position.y < cameraY - 169)
        {
            float maxY = SideBounds[0].transform.position.y;

            for (int i = 1; i < SideBounds.Length; i++)
            {
                if (maxY < SideBounds[i].transform.position.y)
                {
                    maxY = SideBounds[i].transform.position.y;
                }
            }
            Vector3 temp = transform.position;
            // Stacking on the topmost strip plus its own height keeps the strips end to end; for
            // example, a highest strip at 300 and a height of 100 puts this one at 400.
            temp.y = maxY + boundHeight;
            transform.position = temp;

            SpawnEnemies();
        }
    }
    

    void SpawnEnemies()
    {
        // Random.Range with ints excludes the upper bound, so this picks from all but the last
        // three entries; the later extra enemies widen the pool to all but the last one, then to
        // all.
        int randEnemy = Random.Range(0, enemies.Length - 3);
        GameObject enemy = Instantiate(enemies[randEnemy]);
        Vector3 theScale = enemy.transform.localScale;
        if(score.Score > 0)
        {

            // Range(0, 5) == 0 is a 1 in 5 chance and Range(0, 20) == 0 a 1 in 20 chance, each
            // rolled once per wave; both pickups use the same position as the enemy added past
            // 1000.
            if (Random.Range(0, 5) == 0)
            {
                GameObject booster = Instantiate(boosterobject);
                booster.SetActive(true);
                booster.transform.position = spawnPositions[3].transform.position;
            }
            if (Random.Range(0, 20) == 0)
            {
                GameObject extralife = Instantiate(life);
                extralife.SetActive(true);
                extralife.transform.position = spawnPositions[3].transform.position;
            }
        }
        
        //Set position based on the two positions that was randomly picked
        if (Random.Range(0, 2) > 0)
        {
            enemy.transform.position = spawnPositions[0].transform.position;
            theScale.x = -Mathf.Abs(theScale.x); //flip on x axis
        }
        else {
            enemy.transform.position = spawnPositions[1].transform.position;
            theScale.x = Mathf.Abs(theScale.x);
        }

        if (score.Score > 500) //spawning more enemies after certain score
        {   
            
            int randEnemy2 = Random.Range(0, enemies.Length-1);
            GameObject enemy2 = Instantiate(enemies[randEnemy2]);
            enemy2.transform.position = spawnPositions[2].transform.position;

        }

        if(score.Score>1000)
        {
            int randEnemy3 = Random.Range(0, enemies.Length);
            GameObject enemy3 = Instantiate(enemies[randEnemy3]);
            enemy3.transform.position = spawnPositions[3].transform.position;
        }

        enemy.transform.localScale = theScale; //apply the scale change
    }
}
