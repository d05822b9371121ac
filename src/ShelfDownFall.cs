/*
 * Drops shelves once RitualComplete or debug is set. Start picks a random subset of the assigned
 * shelves. Outside a shared cooldown, Update looks for one that is visible and within minDist of
 * this object, then rolls a percentage chance. On success it unfreezes the shelf's rigidbody,
 * pushes it down and plays the sound on it after soundDelay. A dropped shelf leaves the list, and
 * every check that qualifies starts the cooldown whether or not it drops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShelfDownFall : MonoBehaviour 
{
	public GameObject[] shelves;

	public float times;

	public float minTimes = 1f;
	public float maxTimes = 3f;
		
	public float minChance = 99f;
	public float maxChance = 100f;

	public float universalCooldown = 3f;

	public List<GameObject> allowedShelves = new List<GameObject>();

	public float minDist = 10f;

	public float downwardsForce = 100f;
	public AudioClip sound;

	public float soundDelay = 1f;

	public bool RitualComplete;
	public bool debug;

	public bool notCoolingDown = true;

	public bool ERROR = false;

	void Start () 
	{
		if (shelves.Length > 0)
		{
			times = Random.Range (minTimes, maxTimes);

			List<GameObject> allowed = new List<GameObject> ();
			List<int> idx = new List<int> ();
			
			// times is a float, so the loop runs until i reaches it: 2.3 gives three picks, and
			// fewer shelves are allowed when a pick repeats.
			for (int i = 0; i < times; i++)
			{
				// This retries up to 10 times to avoid an index already taken, and on timeout it
				// falls back to index 0, which is not listed again if already taken.
				int r = GetRandomIndex (idx.ToArray (), 10);
				if (idx.Contains (r)) { continue; }
				allowed.Add (shelves [r]);
				idx.Add (r);
			}
			
			allowedShelves = allowed;
		}
		else 
		{
			Debug.LogError ("YOU HAVEN'T ASSIGNED ANY SHELVES TO FALL!!!");
			// ERROR makes Update return before touching the shelf list.
			ERROR = true;
		}
	}


	void Update () 
	{
		if (!RitualComplete && !debug) { return; }
		if (ERROR) { return; }

		for (int i = 0; i < allowedShelves.Count; i++)
		{
			if (notCoolingDown && allowedShelves[i].renderer.isVisible && Mathf.Abs (Vector3.Distance (transform.position, allowedShelves[i].transform.position)) <= minDist)
			{
				if (GetChance (Random.Range (minChance, maxChance))) 
				{
					// isKinematic is cleared so that physics takes over before the downward force
					// is applied.
					allowedShelves[i].rigidbody.isKinematic = false;
					allowedShelves[i].rigidbody.AddForce (Vector3.down * downwardsForce);

					StartCoroutine (SoundWithDelay (allowedShelves[i]));

					allowedShelves.RemoveAt (i);
				}
				StartCoroutine (CoolDown ());
			}
		}
	}

	IEnumerator SoundWithDelay (GameObject shelf)
	{
		yield return new WaitForSeconds (soundDelay);

		shelf.audio.clip = sound;
		shelf.audio.Play ();
	}

	int GetRandomIndex (int[] except, int timeout)
	{
		int counter = 0;
		int length = shelves.Length;
		
		int rndIndex = Random.Range (0, length);
		
		while (IntArrayContains (except, rndIndex))
		{
			counter++;
			if (counter >= timeout)
			{
				Debug.LogError ("ShelfDownFall.cs: Error in method: GetRandomIndex(), TimeOut!");
				return 0;
			}
			rndIndex = Random.Range (0, length);
		}
		return rndIndex;
	}

	bool IntArrayContains (int[] array, int item)
	{
		foreach (int i in array)
		{
			if (i == item) { return true;}
		}
		return false;
	}

	IEnumerator CoolDown ()
	{
		// The flag is shared by every shelf, so one drop attempt pauses all checks for
		// universalCooldown seconds.
		notCoolingDown = false;

		yield return new WaitForSeconds (universalCooldown);

		notCoolingDown = true;
	}

	bool GetChance (float chance)
	{	
		float randValue = Random.value;

		if (randValue < chance / 100)
		{
			return true;
		}
		return false;
	}
}
