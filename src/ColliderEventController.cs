using UnityEngine;
using System.Collections.Generic;

public class ColliderEventController : MonoBehaviour 
{
    int i;
    int index;

    public int minTimes;
    public int maxTimes;
    public int times;
    public float minWhen;
    public float maxWhen;
    public float when;

    public List<Transform> colliderEvent = new List<Transform>();

    void Awake()
    {
        // Random.Range on ints excludes the max, so times falls in minTimes..maxTimes-1, and no more
        // than the entries that start inactive, so the loop below ends.
        times = Mathf.Min( Random.Range( minTimes, maxTimes ), colliderEvent.FindAll(e => !e.active).Count );

        for (i = 0; i < times; i++)
        {
            Debug.Log(times);

            index = Random.Range(0, colliderEvent.Count);

            if (colliderEvent[index].active)
            {
                // Picking an already active entry does not count, so exactly times distinct
                // entries end up activated.
                i--;
            }
            else
            {
                colliderEvent[index].active = true;
            }
        }
    }

    void Start()
    {
        when = Random.Range(minWhen, maxWhen);
    }
}
