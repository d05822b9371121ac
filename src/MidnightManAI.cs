/*
 * Drives the enemy's behaviour from elapsed time, choosing where MidnightManController places it
 * and whether it moves. counter, frozen while Paused, sets the state: zero before 300 s, five from
 * 300, ten from 600 and fifteen from 900. States zero and five teleport it between
 * certainSpawnLocations, while ten and fifteen place it at random offsets around the player. Five
 * and fifteen also walk it toward the player. Each teleport starts a coroutine that blocks that
 * kind of teleport for minSpawnTime..maxSpawnTime seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MidnightManController))]
public class MidnightManAI : MonoBehaviour
{
    public MMState state;

    public float counter;
    public int counterAsMinutes;

    int lastRndSpawnIndex;

    public Transform[] certainSpawnLocations;

    public float chaseMargin;
    public float minSpawnTime;
    public float maxSpawnTime;
    public float sloooowSpeed;
    public float slowChaseSpeed;
    public float minDistance;
    public float maxDistance;

    bool canSpawnAtCertainLocations = true;
    bool canSpawnAroundPlayer = true;
    bool canSpawnCloseToPlayer = true;

    public bool Paused;

    void Start()
    {
        state = MMState.zero;
    }

    void Update()
    {
        if (Paused)
        {
            return;
        }

        counter += Time.deltaTime;
        // The cast applies before the division, so 125.7 s becomes 125 / 60 = 2 whole minutes.
        counterAsMinutes = (int)counter / 60;

        // The checks run in ascending order, so the latest threshold passed wins, and since
        // counter only grows, the state never goes back.
        if (counter >= 300)
        {
            state = MMState.five;
        }

        if (counter >= 600)
        {
            state = MMState.ten;
        }

        if (counter >= 900)
        {
            state = MMState.fifteen;
        }

        switch (state)
        {
            case MMState.zero:
                if (canSpawnAtCertainLocations)
                {
                    SpawnRandomlyAtCertainLocations();
                }

                // In the stationary states, allowMove is cleared every frame, so the controller
                // slows to a stop.
                GetComponent<MidnightManController>().allowMove = false;

                break;
            case MMState.five:
                if (canSpawnAtCertainLocations)
                {
                    SpawnRandomlyAtCertainLocations();
                }

                ChasePlayer(sloooowSpeed);
                break;
            case MMState.ten:
                if (canSpawnAroundPlayer)
                {
                    SpawnRandomlyAroundPlayer();
                }

                GetComponent<MidnightManController>().allowMove = false;

                break;
            case MMState.fifteen:
                if (canSpawnCloseToPlayer)
                {
                    SpawnRandomlyCloseToPlayer();
                }

                ChasePlayer(slowChaseSpeed);
                break;
        }
    }

    public void SpawnRandomlyAtCertainLocations()
    {
        int index = Random.Range(0, certainSpawnLocations.Length);

        // Only one re-roll is made, so the same location can still repeat; lastRndSpawnIndex
        // starts at 0.
        if (index == lastRndSpawnIndex)
        {
            index = Random.Range(0, certainSpawnLocations.Length);
        }

        GetComponent<MidnightManController>().SpawnAt(certainSpawnLocations[index].position);

        lastRndSpawnIndex = index;

        StartCoroutine(CooldownSpawnAtCertainLocations());
    }

    void ChasePlayer(float speed)
    {
        GetComponent<MidnightManController>().LookAtPlayer();

        // Within chaseMargin of the player it stops; otherwise it moves at the given speed, having
        // just turned to face the player.
        if (Mathf.Abs(Vector3.Distance(transform.position, GameObject.FindGameObjectWithTag("Player").transform.position)) < chaseMargin)
        {
            GetComponent<MidnightManController>().allowMove = false;
        }
        else
        {
            GetComponent<MidnightManController>().allowMove = true;
            GetComponent<MidnightManController>().speed = speed;
        }
    }

    void SpawnRandomlyAroundPlayer()
    {
        print("Da shit?!");

        GetComponent<MidnightManController>().LookAtPlayer();

        Vector3 rpos = GameObject.FindGameObjectWithTag("Player").transform.position;

        rpos.y += GetComponent<MidnightManController>().halfScale;
        // Nested ranges: with minDistance 3 and maxDistance 8, the low end falls in -8..-3 and the
        // high end in 3..8, so the offset on each axis can land anywhere from -8 to 8, including
        // near zero.
        rpos.x += Random.Range(Random.Range(minDistance*-1, maxDistance*-1), Random.Range(minDistance, maxDistance));
        rpos.z += Random.Range(Random.Range(minDistance*-1, maxDistance*-1), Random.Range(minDistance, maxDistance));

        transform.position = rpos;

        StartCoroutine(CooldownSpawnAroundPlayer());
    }

    void SpawnRandomlyCloseToPlayer()
    {
        GetComponent<MidnightManController>().LookAtPlayer();

        Vector3 rpos = GameObject.FindGameObjectWithTag("Player").transform.position;

        // Lifted by halfScale, the same offset SpawnAt adds to a spawn point.
        rpos.y += GetComponent<MidnightManController>().halfScale;
        rpos.x += Random.Range(Random.Range(minDistance * -1, maxDistance * -1), Random.Range(minDistance, maxDistance));
        rpos.z += Random.Range(Random.Range(minDistance * -1, maxDistance * -1), Random.Range(minDistance, maxDistance));

        transform.position = rpos;

        StartCoroutine(CooldownSpawnCloseToPlayer());
    }

    IEnumerator CooldownSpawnAtCertainLocations()
    {
        canSpawnAtCertainLocations = false;

        yield return new WaitForSeconds(Random.Range(minSpawnTime, maxSpawnTime));

        canSpawnAtCertainLocations = true;
    }

    IEnumerator CooldownSpawnAroundPlayer()
    {
        canSpawnAroundPlayer = false;

        yield return new WaitForSeconds(Random.Range(minSpawnTime, maxSpawnTime));

        canSpawnAroundPlayer = true;
    }

    IEnumerator CooldownSpawnCloseToPlayer()
    {
        canSpawnCloseToPlayer = false;

        yield return new WaitForSeconds(Random.Range(minSpawnTime, maxSpawnTime));

        canSpawnCloseToPlayer = true;
    }
}
