/*
 * Kunai weapon with lower damage and velocity and a faster reload than the defaults.
 */
using UnityEngine;

public class KunaiWeapon : AWeaponClass
{
    public KunaiWeapon()
    {
        Damage = 40f;
        Velocity = 0.8f;
        Ammo = 20;
        ReloadSpeed = 0.2f;
    }
}
