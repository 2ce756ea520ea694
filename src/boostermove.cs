using UnityEngine;

public class boostermove : MonoBehaviour
{
    public int movespeed;

    // Start is called before the first frame update
    void Start()
    {
        // Overrides the inspector value; objects fall 50 units per second.
        movespeed = 50;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = transform.position;
        pos.y -= movespeed * Time.deltaTime;
        transform.position = pos;
    }
}
