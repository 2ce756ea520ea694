using UnityEngine;

public class enemymove : MonoBehaviour
{
    // Static, so one speed is shared by all enemies; score sets it at each run's start and level.
    public static float movespeed = 60;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = transform.position;
        pos.y -= movespeed * Time.deltaTime;
        transform.position = pos;

    }
}
