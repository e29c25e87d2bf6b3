using UnityEngine;

public class GameManagerScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last GameManagerScript to wake is the one others reach.
    /// </summary>
    public static GameManagerScript Instance;

    // The mouse.
    public GameObject BallPlayer;

    // The game's score.
    public int MouseScore;
    public int CatScore;

    void Awake()
    {
        Instance = this;
    }

    public void mouseIsHome()
    {
        MouseScore++;
    }

    // A smashed mouse starts again at the spawn point.
    public void MouseSmashed(GameObject mouse)
    {
        CatScore++;
        // Fails on null unless an active RespawnScript exists in the scene.
        FindObjectOfType<RespawnScript>().spawn();
    }

    public void MouseSwiped(GameObject mouse)
    {
        CatScore++;
    }
}
