using UnityEngine;

public class KnightHero : Hero
{
    public KnightHero()
    {
        MaxLife = 150f;
        Life = 150f;
        Speed = 4.5f;
        Jump = 0.45f;
    }
}
