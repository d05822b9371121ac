/*
 * On the lose scene, shows the broken rule named by RulesNotBreak.condition after timeOffset
 * seconds, then raises the text alpha by 0.004 each frame.
 */
using UnityEngine;
using System.Collections;

public class RulesSceneText : MonoBehaviour
{
    public Color TextColor = Color.blue;
    public float timeOffset = 1.0f;

    public bool canFade;

    public string lightsText = "You must not turn the lights on!";
    public string outsideText = "You must not go outside of the house!";

    IEnumerator Start()
    {
        renderer.material.color = TextColor;

        yield return new WaitForSeconds(timeOffset);

        // With neither condition set, the TextMesh keeps its existing text but still fades in.
        if (RulesNotBreak.condition == RulesBreakCondition.LightsTurnedOn)
        {
            GetComponent<TextMesh>().text = lightsText;
        }
        else if (RulesNotBreak.condition == RulesBreakCondition.GoneOutside)
        {
            GetComponent<TextMesh>().text = outsideText;
        }

        canFade = true;
    }

    void Update()
    {
        if (canFade)
        {
            // The step is per frame: from alpha 0, the text reaches full opacity after 250 frames.
            TextColor.a += 0.004f;

            renderer.material.color = TextColor;
        }
    }
}
