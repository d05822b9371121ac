/*
 * Lets the player toggle a group of lights by looking at this object's collider through the centre
 * of the screen and clicking. Each frame, a ray from the main camera's viewport centre, up to
 * distance units long, sets pointingAtSwitch, which OnGUI uses to show the interaction prompt.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class LightSwitch : MonoBehaviour
{
    public GameObject[] lights;
    public GUIStyle style;
    public AudioClip on;
    public AudioClip off;

    public float distance = 5.0f;
    public string interactionText = "Press LMB to interact";
    public Rect interactionTextRect = new Rect(100, 100, 500, 50);

    private bool pointingAtSwitch;
    private bool setOn;

    void Update()
    {
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;

        // When nothing is struck, hit keeps its default value, so its collider is null and the
        // else branch clears the flag.
        Physics.Raycast(ray, out hit, distance);

        if (hit.collider != null)
        {
            if (hit.collider.GetInstanceID() == collider.GetInstanceID())
            {
                pointingAtSwitch = true;

                if (Input.GetMouseButtonDown(0))
                {
                    PressSwitchButton();
                }
            }
            else
            {
                pointingAtSwitch = false;
            }
        }
        else
        {
            pointingAtSwitch = false;
        }
    }

    public void PressSwitchButton()
    {
        // The first press, with setOn false, disables the lights and plays off; the next enables
        // them and plays on.
        if (!setOn)
        {
            for (int index = 0; index < lights.Length; index++)
            {
                lights[index].light.enabled = false;
            }

            audio.PlayOneShot(off);

            setOn = true;
        }
        else
        {
            for (int index = 0; index < lights.Length; index++)
            {
                lights[index].light.enabled = true;
            }

            audio.PlayOneShot(on);

            setOn = false;
        }
    }

    void OnGUI()
    {
        if (pointingAtSwitch)
        {
            var rect = ResizeGUI(interactionTextRect);

            GUI.Label(rect, interactionText, style);
        }
    }

    Rect ResizeGUI(Rect _rect)
    {
        // Scales from an 800x600 layout: Rect(100, 100, 500, 50) on a 1600x1200 screen becomes
        // (200, 200, 1000, 100).
        float FinalWidth = _rect.width / 800 * Screen.width;
        float FinalHeight = _rect.height / 600 * Screen.height;
        float RectPosX = _rect.x / 800 * Screen.width;
        float RectPosY = _rect.y / 600 * Screen.height;

        return new Rect(RectPosX, RectPosY, FinalWidth, FinalHeight);
    }
}
