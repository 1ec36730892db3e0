using UnityEngine;

public class NinjaHero : Hero
{
    public NinjaHero()
    {
        MaxLife = 80f;
        Life = 80f;
        Speed = 7f;
        Jump = 0.7f;
        Weapon = new ShurikenWeapon();
    }
}
