/*
 * Moves a paw to follow the mouse cursor and, on a click, runs a smash or swipe attack as a
 * coroutine that takes over its movement. The state field decides who moves it: Update follows the
 * cursor and reads clicks only in MouseControlled, and each attack sets its own state and sets
 * MouseControlled again when it ends. Hitting a BallScript object during an attack is reported to
 * GameManagerScript as a smash or a swipe.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PawScript : MonoBehaviour
{
    /// <summary>
    /// Used as the z of the mouse position, so the cursor maps to a world point this far in front
    /// of the camera.
    /// </summary>
    public float distanceToCamera = 15;
    /// <summary>
    /// Scales how fast attacks travel; with 5, a smash moves at about 50 units per second.
    /// </summary>
    public float transitionSpeed = 5;

    // The cooldown during a swipe.
    public float attackOneCooldown;
    public Text attackOneCooldownText;

    // The cooldown during a smash.
    public float attackTwoCooldown;
    public Text attackTwoCooldownText;

    enum PawState
    {
        MouseControlled,
        Swiping,
        Smashing      
    }

    Vector3 m_TargetMousePosition;
    Vector3 m_PositionAtStartOfAttack;
    float m_AttackStartTime;
    float m_AttackDistance;
    PawState m_CurrentState;

    // Start is called before the first frame update
    void Start()
    {
        attackOneCooldown = 0;
        attackTwoCooldown = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_CurrentState == PawState.MouseControlled)
        {
            Vector3 mousePos = Input.mousePosition;
            mousePos.z = distanceToCamera;
            // A lerp factor of deltaTime times 10 eases toward the cursor; at 60 fps the paw
            // closes about a sixth of the remaining gap each frame.
            this.transform.position = Vector3.Lerp(this.transform.position, Camera.main.ScreenToWorldPoint(mousePos), Time.deltaTime * 10);

            if (Input.GetMouseButtonDown(0))
            {
                // Smash.
                Smash();
            }
            
            if (Input.GetMouseButtonDown(1))
            {
                // Swipe.
                Swipe();
            }
        }
    }

    public void Swipe()
    {
        StartCoroutine(PawSwipe());
    }

    IEnumerator PawSmash()
    {
        // Shift state and initialize values.
        m_CurrentState = PawState.Smashing;
        // The target keeps the paw's x and z and takes only the ball's height, so the smash is a
        // straight vertical drop.
        m_TargetMousePosition = this.transform.position;
        m_TargetMousePosition.y = GameManagerScript.Instance.BallPlayer.transform.position.y;
        m_PositionAtStartOfAttack = this.transform.position;
        // Dividing elapsed time by this distance gives constant speed: the lerp reaches 1 after
        // distance / (transitionSpeed * 10) seconds, e.g. 10 units at speed 5 takes 0.2 s.
        m_AttackDistance = Vector3.Distance(m_PositionAtStartOfAttack, m_TargetMousePosition);
        m_AttackStartTime = Time.time;

        // Ends within 1 unit of the target or once the state is no longer Smashing; starting
        // within 1 unit skips the move entirely.
        while (Vector3.Distance(transform.position, m_TargetMousePosition) > 1f && m_CurrentState == PawState.Smashing)
        {
            transform.position = Vector3.Lerp(m_PositionAtStartOfAttack, m_TargetMousePosition, (Time.time - m_AttackStartTime) * transitionSpeed * 10 / m_AttackDistance);
            yield return null;
        }

        m_CurrentState = PawState.MouseControlled;
        yield return null;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Check if smashed or swiped.
        if (collision.collider.GetComponent<BallScript>())
        {
            // Contacts while mouse controlled are ignored.
            if (m_CurrentState == PawState.Smashing)
            {
                GameManagerScript.Instance.MouseSmashed(collision.collider.gameObject);
            }
            else if (m_CurrentState == PawState.Swiping)
            {
                GameManagerScript.Instance.MouseSwiped(collision.collider.gameObject);
            }
        }
    }

    /// <summary>
    /// A swipe has two phases: a vertical move to the ball's height at twice the smash speed, then
    /// a horizontal sweep past the ball.
    /// </summary>
    IEnumerator PawSwipe()
    {
        Debug.Log("PawSwipe");
        // Shift state and initialize values.
        m_CurrentState = PawState.Swiping;
        m_TargetMousePosition = this.transform.position;
        m_TargetMousePosition.y = GameManagerScript.Instance.BallPlayer.transform.position.y;
        m_PositionAtStartOfAttack = this.transform.position;
        m_AttackDistance = Vector3.Distance(m_PositionAtStartOfAttack, m_TargetMousePosition);
        m_AttackStartTime = Time.time;

        while (Vector3.Distance(transform.position, m_TargetMousePosition) > 1f && m_CurrentState == PawState.Swiping)
        {
            transform.position = Vector3.Lerp(m_PositionAtStartOfAttack, m_TargetMousePosition, (Time.time - m_AttackStartTime) * transitionSpeed * 20 / m_AttackDistance);
            yield return null;
        }

        // The second target takes the ball's x and pushes 5 units beyond it in the direction of
        // travel, e.g. paw at x 0 and ball at x 3 gives x 8.
        m_TargetMousePosition = this.transform.position;
        m_TargetMousePosition.x = GameManagerScript.Instance.BallPlayer.transform.position.x;
        if (m_TargetMousePosition.x > this.transform.position.x)
        {
            m_TargetMousePosition.x += 5f;
        }
        else
        {
            m_TargetMousePosition.x -= 5f;
        }
        m_PositionAtStartOfAttack = this.transform.position;
        m_AttackDistance = Vector3.Distance(m_PositionAtStartOfAttack, m_TargetMousePosition);
        m_AttackStartTime = Time.time;

        while (Vector3.Distance(transform.position, m_TargetMousePosition) > 1f && m_CurrentState == PawState.Swiping)
        {
            transform.position = Vector3.Lerp(m_PositionAtStartOfAttack, m_TargetMousePosition, (Time.time - m_AttackStartTime) * transitionSpeed * 10 / m_AttackDistance);
            yield return null;
        }

        Debug.Log("Swipe done");
        m_CurrentState = PawState.MouseControlled;
        yield return null;
    }

    public void Smash()
    {
        StartCoroutine(PawSmash());
    }

    public void cooldownOne()
    {
        // Lowers the timer by one frame's time per call.
        attackOneCooldown -= Time.deltaTime;

        // The int cast truncates toward zero, so 2.9 shows "2" and -0.5 shows "0".
        attackOneCooldownText.text = ((int)attackOneCooldown).ToString();
    }

    public void cooldownTwo()
    {
        attackTwoCooldown -= Time.deltaTime;

        attackTwoCooldownText.text = ((int)attackTwoCooldown).ToString();
    }
}
