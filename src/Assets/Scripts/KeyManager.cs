using UnityEngine;

public class KeyManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last KeyManager to wake replaces any earlier one.
    /// </summary>
    public static KeyManager Instance;

    // How far a key rises above its rest position, sinks below it (negative), and how fast it moves.
    public float MaxExtension = 0.5f;
    public float MaxRetraction = -0.5f;
    public float MovementSpeed = 5f;

    // The key-press and bounce sounds, played while their GameObject is active.
    public AudioSource m_KeyPressed;
    public AudioSource m_KeyUpWithMouse;

    void Awake()
    {
        Instance = this;
    }
}
