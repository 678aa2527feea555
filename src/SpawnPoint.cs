/*
 * Marks a spawn location and which kind of place it is.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public SpawnPoints locationType;
}
