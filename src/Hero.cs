using UnityEngine;

[System.Serializable]
public class Hero
{
    private float life, maxLife, speed, jump;
    private AWeaponClass weapon;

    /// <summary>
    /// Base constructors run before subclass constructors, so each hero overrides these values.
    /// Speed is in units a second; Jump multiplies the jump force.
    /// </summary>
    public Hero()
    {
        MaxLife = 100f;
        Life = 100f;
        Speed = 5f;
        Jump = 0.5f;
    }

    public float Life { get => life; set => life = value; }
    public float MaxLife { get => maxLife; set => maxLife = value; }
    public float Speed { get => speed; set => speed = value; }
    public float Jump { get => jump; set => jump = value; }
    public AWeaponClass Weapon { get => weapon; set => weapon = value; }
}
