using UnityEngine;

public class enemymove : MonoBehaviour
{
    public static float movespeed = 60;

    // Start is called before the first frame update
    void Start()
    {
        // Static, so one speed is shared by all enemies; each Start sets it to 90.
        movespeed = 90;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = transform.position;
        pos.y -= movespeed * Time.deltaTime;
        transform.position = pos;

    }
}
