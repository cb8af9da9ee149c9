/*
 * Enumerates the game modes; None is value 0, the enum's default.
 */
using UnityEngine;

public enum GameMode
{
    None,
    Challenge,
    TimeAttack,
    Match,
}
