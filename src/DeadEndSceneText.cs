/*
 * After timeOffset seconds, shows the entry of ritualStageTexts at the index held in the static
 * DeadEndRitualStage, then raises the text alpha by 0.008 each frame.
 */
using UnityEngine;
using System.Collections;

public class DeadEndSceneText : MonoBehaviour
{
    public Color TextColor = Color.blue;
    public float timeOffset = 1.0f;
    public float timer;

    public static int DeadEndRitualStage;

    public bool canFade;
    public string[] ritualStageTexts;

    IEnumerator Start()
    {
        renderer.material.color = TextColor;

        yield return new WaitForSeconds(timeOffset);

        GetComponent<TextMesh>().text = ritualStageTexts[DeadEndRitualStage];

        canFade = true;
    }

    void Update()
    {
        if (canFade)
        {
            // The step is per frame, not per second: from alpha 0, full opacity comes after 125
            // frames.
            TextColor.a += 0.008f;

            renderer.material.color = TextColor;
        }
    }
}
