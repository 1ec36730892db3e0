/*
 * Shared enums for playable character types and the two teams.
 */
using UnityEngine;

public enum CharacterType
{
    Elve,
    Knight,
    Dwarf,
    Ninja,
    Gunner
}

public enum Team
{
    red,
    blue
};
