/*
 * Plays theAudio once when the player comes within minDistance. It only starts checking after a
 * random minScriptOffset..maxScriptOffset delay, and only once RitualComplete or debug is set. A
 * successful roll destroys this component, so the sound is not repeated.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class PianoEvent : MonoBehaviour
{
    public AudioClip theAudio;
    GameObject target;
    public float minDistance;

    public bool RitualComplete;

    public bool debug;

    public bool ready;

    public float minChance = 99.0f;
    public float maxChance = 100.0f;
    public float minScriptOffset = 2.0f;
    public float maxScriptOffset = 5.0f;
    GameObject player;

    IEnumerator Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");

        yield return new WaitForSeconds(Random.Range(minScriptOffset, maxScriptOffset));

        ready = true;
    }

    void Update()
    {
        if (!ready)
        {
            return;
        }

        if (!RitualComplete && !debug)
        {
            return;
        }

        if (Mathf.Abs(Vector3.Distance(player.transform.position, transform.position)) <= minDistance)
        {
            // The roll repeats every frame while in range, so even a low chance passes quickly: a
            // 1% roll fails 60 frames in a row only about 55% of the time.
            if (GetChance(Random.Range(minChance, maxChance)))
            {
                audio.PlayOneShot(theAudio);

                Destroy(this);
            }
        }
    }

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
