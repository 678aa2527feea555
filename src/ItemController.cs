/*
 * Holds the items a player carries; the list starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemController : MonoBehaviour
{
    public List<Item> items = new List<Item>();
}
