/*
 * Maps an integer type code to a hero object and stores it with a name, which the constructor
 * always sets to "undefined". Codes 0 to 4 select a specific hero. Any other code falls back to
 * the elf hero.
 */
using UnityEngine;

[System.Serializable]
public class CharachterClass
{
    [SerializeField] private string name;
    [SerializeField] private Hero heroType;

    //Constructor
    public CharachterClass(int charachterType)
    {
        // The switch below overwrites whatever this assigns, so the final hero depends only on the
        // switch.
        if(charachterType == 0)
        {
            HeroType = new ElveHero();
        }
        else
        {
            HeroType = new ElveHero();
        }

        Name = "undefined";

        // For example, 4 gives GunnerHero and 7 falls to the default, ElveHero.
        switch (charachterType)
        {
            case 0:
                HeroType = new ElveHero();
                break;
            case 2:
                HeroType = new DwarfHero();
                break;
            case 4:
                HeroType = new GunnerHero();
                break;
            case 1:
                HeroType = new KnightHero();
                break;
            case 3:
                HeroType = new NinjaHero();
                break;
            default:
                HeroType = new ElveHero();
                break;
        }
    }

    public string Name//getter & setter
    {
        get { return name; }
        set { name = value; }
    }

    //getter & settor
    public Hero HeroType
    {
        get { return heroType; }
        set { heroType = value; }
    }
}
