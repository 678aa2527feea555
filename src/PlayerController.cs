/*
 * Locks or unlocks player movement by disabling or enabling the FirstPersonController.
 */
using StarterAssets;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public void SetControlsLocked(bool isLocked)
    {
        GetComponent<FirstPersonController>().enabled = !isLocked;
    }
}
