/*
 * Repeatedly hides the object tagged MidnightMan: after 60-120 s of counting, it deactivates that
 * object for 10-60 s, pausing the count until the object returns.
 */
using UnityEngine;
using System.Collections;

public class MidnightManOnOff : MonoBehaviour
{
    public float timeTillDisable;
    public float disableTime;
    public float counter;

    public bool stopCounting;
	
    void Start()
    {
        RandomizeValues();
    }

    void Update () 
    {
        if (stopCounting)
        {
            return;
        }

        counter += Time.deltaTime;

        if (counter >= timeTillDisable)
        {
            counter = 0.0f;

            stopCounting = true;

            // The coroutine creates its WaitForSeconds before RandomizeValues runs, so this pause
            // uses the old disableTime and the new values apply to the next cycle.
            StartCoroutine( DisableMM() );

            RandomizeValues();
        }
    }

    IEnumerator DisableMM()
    {
        GameObject midnightMan = GameObject.FindGameObjectWithTag("MidnightMan");

        midnightMan.active = false;

        yield return new WaitForSeconds(disableTime);

        midnightMan.active = true;

        stopCounting = false;
    }

    public void RandomizeValues()
    {
        timeTillDisable = Random.Range(60.0f, 120.0f);
        disableTime = Random.Range(10.0f, 60.0f);
    }
}
