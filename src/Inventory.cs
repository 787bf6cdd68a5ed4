using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cat pack: keeps the items of the caught cats.
/// </summary>
public class Inventory : MonoBehaviour
{
    public List<Item> items = new List<Item>();

    public void AddItem(Item item)
    {
        items.Add(item);
    }
}
