/*
 * Shuriken weapon whose constructor sets the same stats as the kunai's.
 */
using UnityEngine;

public class ShurikenWeapon : AWeaponClass
{

    public ShurikenWeapon()
    {
        Damage = 40f;
        Velocity = 0.8f;
        Ammo = 20;
        ReloadSpeed = 0.2f;
    }
}
