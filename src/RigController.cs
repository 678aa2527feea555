using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations.Rigging;

public class RigController : MonoBehaviour
{
    // The name of the prefab (avatar) should match the name of the name (sic) of the rig gameobject
    [SerializeField] private List<Rig> rigs;

    public void Equip(string rigName)
    {
        foreach (Rig rig in rigs)
        {
            rig.weight = (rig.gameObject.name == $"Rig - {rigName}") ? 1 : 0;
        }
    }
}
