using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A key that sinks while its KeyCode is held and rises when released, pushing the ball upward
/// while it rises.
/// </summary>
public class KeyScript : MonoBehaviour
{
    enum KeyMovementState
    {
        NotMoving,
        MovingDown,
        MovingUp,
    }

    public KeyCode m_MyKey;
    Vector3 m_DefaultPosition;
    KeyMovementState m_MyState;
    Collider m_Player;

    bool bouncePlayed;
    bool keyPressedPlayed;

    /// <summary>
    /// The default position sits MaxExtension below the placed position. With the key at y 1 and
    /// MaxExtension 0.5, the default is y 0.5, and a full rise returns it to y 1.
    /// </summary>
    void Awake()
    {
        // Calculate default position for this key.
        m_DefaultPosition = transform.localPosition - transform.up * KeyManager.Instance.MaxExtension;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(m_MyKey))
        {
            BeginMoveDown();            
        }
        else if (Input.GetKeyUp(m_MyKey))
        {
            BeginMoveUp();
        }

        // CheckMovement is what sets NotMoving, and that ends the running coroutine's loop on its
        // next resume.
        CheckMovement();
    }

    void BeginMoveDown()
    {
        // A new coroutine sets its own state, so any older loop in the other direction stops on
        // its next resume.
        if (m_MyState != KeyMovementState.MovingDown)
        {
            StartCoroutine(MovingDown());
        }
    }

    void BeginMoveUp()
    {
        if (m_MyState != KeyMovementState.MovingUp)
        {            
            StartCoroutine(MovingUp());
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // If I collide with the player, store this.
        if (collision.collider.CompareTag("Ball"))
        {
            // Kept so a rising key can push the ball; cleared on exit.
            m_Player = collision.collider;

            // With the exception of the HOME key, which is used to respawn the player.
            if (m_MyKey == KeyCode.Home)
            {
                FindObjectOfType<RespawnScript>().spawn();
                FindObjectOfType<GameManagerScript>().mouseIsHome();
            }
        }
    }

    void OnCollisionExit(Collision collision)
    {
        // If the player is no longer colliding with me, null out the reference.
        if (collision.collider.CompareTag("Ball"))
        {
            m_Player = null;
        }
    }

    IEnumerator MovingUp()
    {
        m_MyState = KeyMovementState.MovingUp;

        while (m_MyState == KeyMovementState.MovingUp)
        {
            // Move upwards.
            transform.localPosition += KeyManager.Instance.MovementSpeed * transform.up * Time.deltaTime;            

            // If we're bouncing the player, AddForce upwards.
            if (m_Player != null)
            {
                // Scaled by frame time, so the push is about 1000 per second of contact.
                m_Player.attachedRigidbody.AddForce(transform.up * 1000f * Time.deltaTime);

                // Play bounce audio.
                if (!bouncePlayed)
                {
                    // Activates the shared bounce audio once per rise; reset when the rise ends.
                    bouncePlayed = true;
                    KeyManager.Instance.m_KeyUpWithMouse.gameObject.SetActive(true);
                }
            }

            yield return null;
        }

        // Stop bounce audio if this key stops moving.
        KeyManager.Instance.m_KeyUpWithMouse.gameObject.SetActive(false);
        bouncePlayed = false;

        yield return null;
    }

    IEnumerator MovingDown()
    {
        // Move downwards
        m_MyState = KeyMovementState.MovingDown;

        while (m_MyState == KeyMovementState.MovingDown)
        {
            // Play key pressed audio.
            if (!KeyManager.Instance.m_KeyPressed.gameObject.activeSelf)
            {
                // Set only when this key turned the shared audio on, so only that key turns it off
                // afterwards.
                keyPressedPlayed = true;
                KeyManager.Instance.m_KeyPressed.gameObject.SetActive(true);
            }

            transform.localPosition -= KeyManager.Instance.MovementSpeed * transform.up * Time.deltaTime;
            yield return null;
        }

        // Stop key pressed audio.
        if (keyPressedPlayed)
        {
            KeyManager.Instance.m_KeyPressed.gameObject.SetActive(false);
        }
        keyPressedPlayed = false;

        yield return null;
    }

    // Check that the key has reached its max extension or retraction and stop movement if it has.
    void CheckMovement()
    {
        if (m_MyState == KeyMovementState.MovingDown)
        {
            // Magnitude is unsigned, so this compares pure distance. With MaxRetraction -0.2, the
            // key stops once it is over 0.2 from the default and snaps to 0.2 below it.
            if ((m_DefaultPosition - transform.localPosition).magnitude > -KeyManager.Instance.MaxRetraction)
            {
                m_MyState = KeyMovementState.NotMoving;
                transform.localPosition = m_DefaultPosition + KeyManager.Instance.MaxRetraction * transform.up;
            }
        }
        else if (m_MyState == KeyMovementState.MovingUp)
        {
            // Snaps to exactly MaxExtension above the default, so overshoot from the last frame
            // never accumulates.
            if ((m_DefaultPosition - transform.localPosition).magnitude > KeyManager.Instance.MaxExtension)
            {
                m_MyState = KeyMovementState.NotMoving;
                transform.localPosition = m_DefaultPosition + KeyManager.Instance.MaxExtension * transform.up;
            }
        }
    }

}
