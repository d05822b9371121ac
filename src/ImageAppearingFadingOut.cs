/*
 * Spawns image prefabs at spawn points while this object is within distance of at least one of
 * them. Each image fades out after sustainTime, or sooner if this object comes closer than
 * distanceTooNear. Start sizes the per-point arrays, then after scriptOffset seconds enables
 * Update and the proximity coroutine. Each slot of curImages holds at most one image,
 * blockedSpawns marks points that spawned recently, and canSpawn gates attempts behind a random
 * cooldown. Outside the startValue..endValue window of counter, every image is destroyed outright.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ImageAppearingFadingOut : MonoBehaviour
{
    Camera m_Camera;

    public bool onlyWorkAfterRitualWon;
    public GameObject pt; // prefab
    public Transform[] spawnPoints;
    public Transform[] blockedSpawns;
    public AudioClip audioOnSpawn;

    public bool RitualComplete;

    public string childName = "ImagePrefab";

    bool scriptEnabled;
    public float startValue;
    public float scriptOffset = 4.0f;
    public float counter;
    public float distance = 15.0f;
    public float distanceTooNear = 4.0f;
    public float minCooldown = 3.0f;
    public float maxCooldown = 5.0f;
    public float howLongCantSpawnAtTheSameLocationAgain = 10.0f;
    public float endValue = 3000.0f;
    public float sustainTime = 3.0f;
    public float minChance = 99.0f;
    public float maxChance = 100.0f;

    public int minImages = 1;
    public int maxImages = 5;
    public int images;
    public GameObject[] curImages;

    public bool canSpawn = true;

    IEnumerator Start()
    {
        m_Camera = GameObject.FindGameObjectWithTag("MainCamera").camera;

        // Both arrays have one slot per spawn point, so index i in curImages and blockedSpawns
        // refers to spawnPoints[i].
        curImages = new GameObject[spawnPoints.Length];
        blockedSpawns = new Transform[spawnPoints.Length];

        images = Random.Range(minImages, maxImages);

        yield return new WaitForSeconds(scriptOffset);

        scriptEnabled = true;

        StartCoroutine(EndlessCheckForTooNearCoroutine());
    }

    void Update()
    {
        if (!scriptEnabled)
        {
            return;
        }

        if (onlyWorkAfterRitualWon && !RitualComplete)
        {
            return;
        }

        counter += Time.deltaTime;

        // counter keeps rising, so once it passes endValue (3000 s by default) this branch clears
        // every slot each frame and no new images appear.
        if (!(counter > startValue && counter < endValue))
        {
            for (int index = 0; index < spawnPoints.Length; index++)
            {
                RemoveImage(index);
            }

            return;
        }

        // Spawning only needs some spawn point to be within distance; the index below is then
        // chosen at random over all points, near or not.
        if (NearSpawnPoints() != null)
        {
            if (canSpawn)
            {
                if (GetChance(Random.Range(minChance, maxChance)))
                {   
                    int spawnIndex = Random.Range(0, spawnPoints.Length);

                    if (blockedSpawns[spawnIndex] == null)
                    {
                        // An occupied slot returns before CoolScriptDown starts, so another
                        // attempt is made on the next frame.
                        if (curImages[spawnIndex])
                            return;

                        GameObject go = (GameObject)Instantiate(pt, spawnPoints[spawnIndex].position, spawnPoints[spawnIndex].rotation);
                        curImages[spawnIndex] = go;

                        go.transform.Find(childName).audio.clip = audioOnSpawn;
                        go.transform.Find(childName).audio.Play();

                        StartCoroutine(ImageLifetime(spawnIndex));
                        StartCoroutine(BlockSpawnPoint(spawnIndex));
                    }
                }

                // Started after each attempt past the canSpawn check, even when the chance roll
                // fails or the point is blocked, so canSpawn stays false for
                // minCooldown..maxCooldown seconds.
                StartCoroutine(CoolScriptDown());
            }
        }
    }

    IEnumerator EndlessCheckForTooNearCoroutine()
    {
        while (true)
        {
            for (int i = 0; i < curImages.Length; i++)
            {
                // Polled every 0.1 s rather than every frame; a hit hands the image to FadeOut and
                // frees its slot.
                if (curImages[i] != null && Mathf.Abs(Vector3.Distance(transform.position, curImages[i].transform.position)) < distanceTooNear)
                {
                    FadeOutDirectly(i);
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator BlockSpawnPoint(int spawnIndex)
    {
        // The block lasts howLongCantSpawnAtTheSameLocationAgain seconds, longer than sustainTime
        // by default (10 s against 3 s), so a point stays blocked after its image has gone.
        blockedSpawns[spawnIndex] = spawnPoints[spawnIndex];

        yield return new WaitForSeconds(howLongCantSpawnAtTheSameLocationAgain);

        blockedSpawns[spawnIndex] = null;
    }

    IEnumerator CoolScriptDown()
    {
        canSpawn = false;

        yield return new WaitForSeconds(Random.Range(minCooldown, maxCooldown));

        canSpawn = true;
    }

    Transform[] NearSpawnPoints()
    {
        List<Transform> near = new List<Transform>();

        for (int index = 0; index < spawnPoints.Length; index++)
        {
            if (Mathf.Abs(Vector3.Distance(transform.position, spawnPoints[index].position)) < distance)
            {
                near.Add(spawnPoints[index]);
            }
        }

        if (near.Count > 0)
        {
            return near.ToArray();
        }

        return null;
    }

    IEnumerator ImageLifetime(int index)
    {
        yield return new WaitForSeconds(sustainTime);

        // If the proximity check already emptied the slot, this call does nothing.
        FadeOutDirectly(index);
    }

    void FadeOutDirectly(int index)
    {
        if (curImages[index] == null)
        {
            return;
        }

        // The prefab must have a child named childName with a FadeOut; that component destroys the
        // whole image, and clearing the slot here frees it for a new image.
        curImages[index].transform.Find(childName).GetComponent<FadeOut>().fadeOut = true;

        curImages[index] = null;
    }

    void RemoveImage(int index)
    {
        // Destroy removes the image at once, without the FadeOut fade.
        Destroy(curImages[index]);
        curImages[index] = null;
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
