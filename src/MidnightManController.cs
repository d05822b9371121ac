/*
 * Moves the enemy forward with a CharacterController, ramping curSpeed up while allowMove is set
 * and down to zero when it is cleared, with gravity and an optional jump. After each move, a short
 * forward ray checks for obstacles. On a hit with anything not tagged Player, it asks the
 * MidnightManAI on the same object to respawn it at a set location.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class MidnightManController : MonoBehaviour
{
    public float speed = 2.0f;
    public float acceleration = 2.0f;
    public float curSpeed;

    public float jumpSpeed = 8.0f;
    public float gravity = 20.0f;

    public bool jump;
    public bool allowMove = true;
    public float halfScale;

    public Vector3 moveDirection = Vector3.zero;

    void Start()
    {
        // Computed once here, so later scale changes don't update the lift used by SpawnAt and the
        // AI.
        halfScale = transform.localScale.y / 2.0f;
    }

    void Update()
    {
        CharacterController controller = GetComponent<CharacterController>();

        if (allowMove)
        {
            if (curSpeed < speed)
            {
                curSpeed += acceleration * Time.deltaTime;
            }
        }
        else
        {
            if (curSpeed > 0)
            {
                curSpeed -= acceleration * Time.deltaTime;
            }

            if (curSpeed < 0)
            {
                curSpeed = 0;
            }
        }

        if (curSpeed > speed)
        {
            curSpeed = speed;
        }

        if (curSpeed < -speed)
        {
            curSpeed = -speed;
        }

        if (controller.isGrounded)
        {
            moveDirection = new Vector3(0, 0, curSpeed);
            moveDirection = transform.TransformDirection(moveDirection);
            // speed multiplies in again on top of curSpeed: with speed 2 and curSpeed at its cap
            // of 2, the enemy covers 4 units per second.
            moveDirection *= speed;
            
            if (jump)
            {
                jump = false;
                moveDirection.y = jumpSpeed;
            }
        }

        // While grounded, moveDirection is rebuilt every frame, so gravity only builds up across
        // frames while airborne.
        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);

        ObstacleAvoidance();
    }

    void ObstacleAvoidance()
    {
        Ray rayForward = new Ray(transform.position, transform.forward);
        RaycastHit hitForward;
        float dist = 2.5f;

        if (Physics.Raycast(rayForward, out hitForward, dist))
        {
            if (hitForward.collider.tag != "Player")
            {
                GetComponent<MidnightManAI>().SpawnRandomlyAtCertainLocations();
            }
        }
    }

    public void SpawnAt(Vector3 point)
    {
        point.y += halfScale;

        transform.position = point;

        LookAtPlayer();
    }

    public void LookAtPlayer()
    {
        Vector3 tempLookAt = GameObject.FindGameObjectWithTag("Player").transform.position;
        tempLookAt.y = transform.position.y;

        transform.LookAt(tempLookAt);
    }
}
