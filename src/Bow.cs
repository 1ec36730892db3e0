/*
 * Bow weapon; its constructor reassigns the base defaults with the same values.
 */
using UnityEngine;

public class Bow : AWeaponClass
{
    public Bow()
    {
        Damage = 100f;
        Velocity = 1f;
        Ammo = 20;
        ReloadSpeed = 1f;
    }
}
