/*
 * Requests a cap of 60 frames per second when the scene starts.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{

    void Start()
    {
        Application.targetFrameRate = 60;
    }
}
