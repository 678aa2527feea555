/*
 * Shows or hides a separate taken-bed object to mark the bed occupied.
 */
using UnityEngine;

public class BedController : MonoBehaviour
{
    public GameObject takenBed;

    public void Toggle(bool isTaken)
    {
        takenBed.SetActive(isTaken);
    }
}
