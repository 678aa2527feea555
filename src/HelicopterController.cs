/*
 * Marks a return from a mission and loads the Base scene, build index 6.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HelicopterController : MonoBehaviour
{
    public void TakeOff()
    {
        GameManager.isReturningFromMission = true;
        SceneManager.LoadScene(6); // Base
    }
}
