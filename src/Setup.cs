/*
 * Holds tuning values behind the static self set in Awake. Rotor reads the wheel counts and goal
 * from it, and Simon reads fuel.
 */
using UnityEngine;

public class Setup : MonoBehaviour
{
    public static Setup self;
    public bool goal;

    public int wheelsMin        = 3;
    public int wheelsMax        = 7;
    public int levelMax         = 5;
    public int healthStart      = 3;
    public int healthMax        = 5;
    public float energy         = 10f;
    public float fuel           = 14f;
    public float boostTime      = 4;
    public int timerStart       = 2;

    private void Awake()
    {
        self = this;
    }
}   // Setup //
