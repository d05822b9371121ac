/*
 * Plays a random footstep clip from source when the player lets go of every movement key. It only
 * runs after scriptOffset seconds, and only once RitualComplete or debug is set. After each stop,
 * a random cooldown must pass before another stop can trigger footsteps, and each trigger also
 * rolls a percentage chance.
 */
using UnityEngine;
using System.Collections;

public class FootstepsWhenStopMoving : MonoBehaviour 
{
    public Transform source;

    public AudioClip[] footsteps;
    
    public bool RitualComplete;

    public float curCooldown;

    public bool debug;
    public bool scriptEnabled;

    public bool stoppedMoving;

    public float scriptOffset = 10.0f;
    public float minChance = 99.0f;
    public float maxChance = 100.0f;
    public float minCooldown = 20.0f;
    public float maxCooldown = 50.0f;
    public float cooldownCnt;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(scriptOffset);

        scriptEnabled = true;
    }

    void Update () 
    {
        if (!scriptEnabled)
        {
            return;
        }

        if (!RitualComplete && !debug)
        {
            return;
        }

        // stoppedMoving doubles as the cooldown flag: it stays true, blocking new triggers, until
        // cooldownCnt reaches curCooldown.
        if (stoppedMoving)
        {
            cooldownCnt += Time.deltaTime;

            if (cooldownCnt >= curCooldown)
            {
                stoppedMoving = false;
            }
        }

        if (NotPressingAnyMovementKey() && !stoppedMoving)
        {
            stoppedMoving = true;
            Footsteps();
        }
    }

    void Footsteps()
    {
        cooldownCnt = 0;
        // The cooldown is rolled before the chance test, so a failed roll still blocks footsteps
        // for the whole cooldown.
        curCooldown = Random.Range(minCooldown, maxCooldown);

        if (!GetChance(Random.Range(minChance, maxChance)))
        {
            return;
        }

        if (!source.audio)
        {
            Debug.LogError("Y U NO ATTACH AUDIO TO OBJECT U GOTTA B SHITTING ME");
        }
        else
        {
            source.audio.PlayOneShot(footsteps[Random.Range(0, footsteps.Length)]);
        }
    }

    bool NotPressingAnyMovementKey()
    {
        if (!Input.GetKey(KeyCode.W) &&
            !Input.GetKey(KeyCode.A) &&
            !Input.GetKey(KeyCode.S) &&
            !Input.GetKey(KeyCode.D) &&
            !Input.GetKey(KeyCode.UpArrow) &&
            !Input.GetKey(KeyCode.LeftArrow) &&
            !Input.GetKey(KeyCode.DownArrow) &&
            !Input.GetKey(KeyCode.RightArrow))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// chance is a percentage: a roll of 99.5 passes when Random.value is below 0.995.
    /// </summary>
    bool GetChance(float chance)
    {
        float randValue = Random.value;

        if (randValue < chance / 100.0f)
        {
            return true;
        }

        return false;
    }
}
