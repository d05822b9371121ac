/*
 * Once RitualComplete or debug is set, this fires a limited number of timed jump scares. Update
 * counts time up to a random interval. Scream then rolls a percentage chance, plays the clip and
 * shows a texture for a random span through the draw flag that OnGUI reads. The interval and
 * chance are rerolled after every attempt, whether or not it scares.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (AudioSource))]

public class Screamer : MonoBehaviour 
{
	public Texture gui;
	public Rect guiRect;
	public AudioClip sound;

	public bool RitualComplete;
	public bool debug;
	public float when;
	public float chance;

	public int times;
	public int timesPassed;

	public bool draw = false;

	public float minWhen = 3f;
	public float maxWhen = 10f;

	public float minChance = 99f;
	public float maxChance = 100f;

	public int minTimes = 2;
	public int maxTimes = 5;

	public float counter;

	public float minGuiStayTime = 1f;
	public float maxGuiStayTime = 3f;

	void Start () 
	{
		// Integer Random.Range excludes the maximum, so the defaults give 2 to 4 attempts.
		times = Random.Range (minTimes, maxTimes);
		when = Random.Range (minWhen, maxWhen);
		chance = Random.Range (minChance, maxChance);
	}

	void Update () 
	{
		if (timesPassed >= times) { return; }
		if (!RitualComplete && !debug) { return; }
		
		counter += Time.deltaTime;

		if (counter >= when) 
		{
			counter = 0f;
			timesPassed++;
			Scream ();
		}
		else {return;}
	}

	void OnGUI ()
	{
		if (!draw) { return; }

		GUI.DrawTexture (ResizeGUI (guiRect), gui); 
	}

	public void Scream ()
	{
		bool willScream = GetChance (chance);

		when = Random.Range (minWhen, maxWhen);
		chance = Random.Range (minChance, maxChance);

		if (!willScream) { return; }

		audio.PlayOneShot (sound);

		StartCoroutine (EnableFaceDraw ());
	}

	IEnumerator EnableFaceDraw ()
	{
		draw = true;

		yield return new WaitForSeconds (Random.Range (minGuiStayTime, maxGuiStayTime));

		draw = false;

	}
	
	bool GetChance (float chance)
	{	
		float randValue = Random.value;
		
		// chance is a percentage: 99 becomes 0.99, so a Random.value in [0,1] passes about 99
		// times in 100.
		if (randValue < chance / 100)
		{
			return true;
		}
		return false;
	}

	Rect ResizeGUI (Rect _rect)
	{
		
		// O = output
		// S = screen size
		// R = reference resolution
		
		// x = (Or / Rr) * Sr;
		// y = (Or / Rr) * Sr;
		
		float rWidth = _rect.width / 800; //referenceResolution
		// guiRect is laid out for 800x600 and scaled per axis; for example, (400,300,200,150) on a
		// 1600x1200 screen becomes (800,600,400,300).
		float width = rWidth * Screen.width;
		
		float rHeight = _rect.height / 600; //referenceResolution
		float height = rHeight * Screen.height;
		
		float rX = (_rect.x / 800) * Screen.width; //referenceResolution
		float rY = (_rect.y / 600) * Screen.height; //referenceResolution
		
		return new Rect (rX, rY, width, height);
	}
}
