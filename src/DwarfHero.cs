using UnityEngine;

public class DwarfHero : Hero
{
    public DwarfHero()
    {
        MaxLife = 180f;
        Life = 180f;
        Speed = 3.5f;
        Jump = 0.4f;
    }
}
