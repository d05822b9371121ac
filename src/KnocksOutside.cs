/*
 * Once the ritual is complete (or in debug), plays a knock sound at a random fixed position every
 * when seconds, for times attempts in all. Each attempt counts even when its chance roll fails,
 * and a successful knock re-rolls when and chance.
 */
using UnityEngine;

public class KnocksOutside : MonoBehaviour
{
    public Transform[] fixedKnockPositions;

    public AudioClip[] knockSounds;

    public bool debug;
    public bool RitualComplete;

    public float when;
    public float chance;

    public int times;
    public int timesPassed;
    public int minTimes = 2;
    public int maxTimes = 5;
    public float minWhen = 3.0f;
    public float maxWhen = 10.0f;
    public float minChance = 99.0f;
    public float maxChance = 100.0f;
    public float counter;

    void Start()
    {
        // Integer Random.Range excludes its max, so the defaults 2 and 5 give 2, 3 or 4 attempts.
        times = Random.Range(minTimes, maxTimes);
        when = Random.Range(minWhen, maxWhen);
        chance = Random.Range(minChance, maxChance);
    }

    void Update () 
    {
        if (timesPassed >= times)
        {
            return;
        }

        if (!RitualComplete && !debug)
        {
            return;
        }

        counter += Time.deltaTime;

        if (counter >= when)
        {
            counter = 0.0f;
            timesPassed++;
            KnockOutside();
        }
    }

    public void KnockOutside()
    {
        // On a failed roll, when and chance are not re-rolled, so the next attempt uses the same
        // interval.
        if (!GetChance(chance))
        {
            return;
        }

        Knocks();
    }

    void Knocks()
    {
        int index = Random.Range(0, fixedKnockPositions.Length);

        fixedKnockPositions[index].audio.PlayOneShot(knockSounds[Random.Range(0, knockSounds.Length)]);
        
        when = Random.Range(minWhen, maxWhen);
        chance = Random.Range(minChance, maxChance);
    }

    bool GetChance(float chance)
    {
        float randValue = Random.value;

        // chance 0.25f (25%) || Random.value = 0.13f
        if (randValue < chance / 100.0f)
        {
            return true;
        }

        return false;
    }
}
