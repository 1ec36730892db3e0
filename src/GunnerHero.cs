using UnityEngine;

public class GunnerHero : Hero
{
    public GunnerHero()
    {
        MaxLife = 120f;
        Life = 120f;
        Speed = 5f;
        Jump = 0.5f;
    }
}
