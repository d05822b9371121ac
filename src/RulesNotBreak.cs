/*
 * Sends the player to the lose scene once RitualComplete is set, if any light of mainSwitch's
 * LightSwitch is on or this object stays inside one of outsideTriggers for adjustableTriggerTime
 * seconds. The reason is stored in the static condition, which survives the scene load so
 * RulesSceneText can read it. Lose waits loseOffset seconds before loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RulesNotBreak : MonoBehaviour
{
    public string loseSceneName = "Lose";
    public GameObject mainSwitch;

    public Collider[] outsideTriggers;
    
    public bool RitualComplete;

    public static RulesBreakCondition condition;
    public float adjustableTriggerTime = 3.0f;
    public float loseOffset = 2.0f;
    float trigCnt;

    void Update()
    {
        if (RitualComplete)
        {
            foreach (GameObject lamp in mainSwitch.GetComponent<LightSwitch>().lights)
            {
                if (lamp.light.enabled)
                {
                    condition = RulesBreakCondition.LightsTurnedOn;
                    StartCoroutine( Lose() );
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (!RitualComplete)
        {
            return;
        }

        foreach (Collider trigger in outsideTriggers)
        {
            if (other.GetInstanceID() == trigger.GetInstanceID())
            {
                // In physics callbacks Time.deltaTime gives the fixed step, so trigCnt measures
                // seconds spent inside; one counter is shared by all outside triggers, and leaving
                // any of them resets it.
                trigCnt += Time.deltaTime;

                if (trigCnt >= adjustableTriggerTime)
                {
                    trigCnt = 0;
                    condition = RulesBreakCondition.GoneOutside;
                    StartCoroutine( Lose() );
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!RitualComplete)
        {
            return;
        }

        foreach (Collider trigger in outsideTriggers)
        {
            if (other.GetInstanceID() == trigger.GetInstanceID())
            {
                trigCnt = 0;
            }
        }
    }

    IEnumerator Lose()
    {
        yield return new WaitForSeconds(loseOffset);

        Application.LoadLevel(loseSceneName);
    }
}
