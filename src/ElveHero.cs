using UnityEngine;

public class ElveHero : Hero
{
    public ElveHero()
    {
        MaxLife = 100f;
        Life = 100f;
        Speed = 6f;
        Jump = 0.6f;
        Weapon = new Bow();
    }
}
