/*
 * Abstract base that holds a weapon's numeric stats as get/set properties. The constructor sets
 * defaults that each subclass constructor runs before, then partly overwrites.
 */
using UnityEngine;

public abstract class AWeaponClass
{
	private float damage, spread, velocity, reloadSpeed;
    private int projectilNumb, maxAmmo, ammo;

    public AWeaponClass()
    {
        Damage = 100f;
        ProjectilNumb = 1;
        Spread = 0f;
        Velocity = 1f;
        // MaxAmmo has no setter and this field is private, so subclasses cannot change the limit
        // of 20.
        maxAmmo = 20;
        Ammo = 20;
        ReloadSpeed = 1f;
    }

    public float Damage { get => damage; set => damage = value; }
    public int ProjectilNumb { get => projectilNumb; set => projectilNumb = value; }
    public float Spread { get => spread; set => spread = value; }
    public float Velocity { get => velocity; set => velocity = value; }
    public int MaxAmmo { get => maxAmmo; }
    public int Ammo { get => ammo; set => ammo = value; }
    public float ReloadSpeed { get => reloadSpeed; set => reloadSpeed = value; }
}
