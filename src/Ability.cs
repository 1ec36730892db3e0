/*
 * Abstract base for abilities, holding a duration and a reload time with defaults of zero and one.
 */
using UnityEngine;

public abstract class Ability
{
    private float durationTime;
    private float reloadTime;
    

    public Ability ()
    {
        durationTime = 0;
        reloadTime = 1f;
    }

    public float DurationTime
    {
        get { return durationTime; }
        set { durationTime = value; }
    }

    public float ReloadTime
    {
        get { return reloadTime; }
        set { reloadTime = value; }
    }
}
