using UnityEngine;

/// <summary>
/// A cat that a box holds; the sprite's name is its kind ("rr", "bb" or "yy").
/// </summary>
public class Item : MonoBehaviour
{
    public Sprite spriteNeutral;
}
