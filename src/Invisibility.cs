/*
 * Ability subclass that adds nothing to the base duration and reload time.
 */
using UnityEngine;

public class Invisibility : Ability{
}
