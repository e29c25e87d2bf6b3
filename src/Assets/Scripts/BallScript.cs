using UnityEngine;

// Marks the mouse for the paw.
public class BallScript : MonoBehaviour
{
}
