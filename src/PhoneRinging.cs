/*
 * Rings a phone once the PianoEvent on the object named Piano_Scare has RitualComplete set, and
 * lets the player answer it with E. counter starts from that point: ringing begins at wTime and is
 * cut off ringLoopTime seconds later unless answered, so wTime 3 and ringLoopTime 10 ring from 3 s
 * to 13 s. Answering plays messageSound once, and alreadyPhoned then stops all further Update and
 * OnGUI work.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PhoneRinging : MonoBehaviour
{
    public AudioClip ringSound;
    public AudioClip messageSound;
 
    public string phoneTag = "Phone";

    public float counter;
    public float wTime;
    public float minWorldTime = 2.0f;
    public float maxWorldTime = 5.0f;
    public float ringLoopTime = 10.0f;
    public float interactDist = 5.0f;

    public bool alreadyPhoned;

    public Rect e = new Rect(100, 100, 100, 100);
    public string eText = "Press 'E' to interact";
    public GUIStyle eStyle;
    public bool breakPhone;

    public bool startedRinging;

    private bool lookingAtPhone;
    PianoEvent Piano_Scare;

    private Rect ResizeGUI(Rect _rect)
    {
        // Scales from an 800x600 layout: the default e of (100, 100, 100, 100) on a 1600x900
        // screen becomes (200, 150, 200, 150).
        float FinalWidth = _rect.width / 800 * Screen.width;
        float FinalHeight = _rect.height / 600 * Screen.height;
        float RectPosX = _rect.x / 800 * Screen.width;
        float RectPosY = _rect.y / 600 * Screen.height;
        return new Rect(RectPosX, RectPosY, FinalWidth, FinalHeight);
    }

    void Start()
    {
        wTime = Random.Range(minWorldTime, maxWorldTime);

        audio.loop = true;

        Piano_Scare = GameObject.Find("Piano_Scare").GetComponent<PianoEvent>();
    }

	void Update () 
    {
        if (alreadyPhoned || !Piano_Scare.RitualComplete)
        {
            return;
        }

        counter += Time.deltaTime;

        if (counter >= wTime && !startedRinging)
        {
            audio.loop = true;
            startedRinging = true;

            audio.clip = ringSound;
            audio.Play();
        }

        if (counter >= ringLoopTime + wTime)
        {
            breakPhone = true;
        }

        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;

        // The same centre-screen ray sets lookingAtPhone for the prompt and gates the E press;
        // pressing E before ringing starts is ignored.
        if (Physics.Raycast(ray, out hit, interactDist))
        {
            if (hit.collider.tag == phoneTag)
            {
                lookingAtPhone = true;

                if (Input.GetKeyDown(KeyCode.E) && startedRinging) 
                {
                    alreadyPhoned = true;

                    audio.loop = false;
                    audio.clip = messageSound;
                    audio.Play();
                }
            }
            else
            {
                lookingAtPhone = false;
            }
        }
        else
        {
            lookingAtPhone = false;
        }

        // breakPhone stays set, but alreadyPhoned makes Update return before it gets here again.
        if (breakPhone)
        {
            alreadyPhoned = true;
            audio.Stop();
        }
	}

    void OnGUI()
    {
        if (alreadyPhoned || !startedRinging)
        {
            return;
        }

        if (lookingAtPhone)
        {
            GUI.Label(ResizeGUI(e), eText, eStyle);
        }
    }
}
