/*
 * Asset data holding a gun's damage, fire rate, spread and range limits.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "New Gun")]
public class GunInfo : ItemInfo
{
    public float damage;
    public float rateOfFire;
    public float inaccuracy;
    public float minRange;
    public float maxRange;
}
