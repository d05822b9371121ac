/*
 * Plays a movie on this object's renderer, with its soundtrack on the attached AudioSource. It
 * then frees and shows the cursor and loads the named scene when the timer reaches Seconds or
 * Space or Escape is pressed.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof (AudioSource))]

public class ReturnToMenu : MonoBehaviour 
{
	public MovieTexture movie;
	public string Scene_Name;
	public bool Extend;
	public float counter;
	public bool allow;

	public float Seconds;

	void Start () 
	{
		renderer.material.mainTexture = movie;
		audio.clip = movie.audioClip;
		movie.Play ();
		audio.Play ();
	}



	void Update () 
	{
		counter+= Time.deltaTime;


		if (counter >= Seconds || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape))
		{

			if (Extend) 
			{ 
				if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape))
				{
				ChangeScene ();
				}
				// With Extend set, the scene change goes through Wait's ten-second delay, while a
				// key press still changes scene at once.
				StartCoroutine(Wait()); 
			}
			else 
			{ 
				ChangeScene (); 
			}
		}
	}

	IEnumerator Wait ()
	{
		Debug.Log ("lel");
		yield return new WaitForSeconds (10f);
		Debug.Log ("lel2");
		ChangeScene ();
	}

	void ChangeScene ()
	{
		Screen.lockCursor = false;
		Screen.showCursor = true;
		Application.LoadLevel (Scene_Name);
	}
}
