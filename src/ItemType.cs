/*
 * Three item kinds with fixed integer values: MANA 0, HEALTH 1 and YEL 2.
 */
using UnityEngine;

public enum ItemType{
    MANA = 0, HEALTH = 1, YEL = 2
}
