/*
 * Puts the ball player at Spawnpoint with zero velocity and spin whenever any collider enters this
 * trigger or spawn is called directly.
 */
using UnityEngine;

public class RespawnScript : MonoBehaviour
{
    public Transform Spawnpoint;

    void OnTriggerEnter(Collider other)
    {
        spawn();
    }

    public void spawn()
    {
        GameManagerScript.Instance.BallPlayer.GetComponent<Rigidbody>().velocity = Vector3.zero;
        GameManagerScript.Instance.BallPlayer.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GameManagerScript.Instance.BallPlayer.transform.position = Spawnpoint.transform.position;
    }
}
