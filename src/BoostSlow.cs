using UnityEngine;

/// <summary>
/// Slows its stone's wheel down.
/// </summary>
public class BoostSlow : BoostAbstract
{
    public override void Activate(Player iPlayer)
    {
        transform.parent.GetComponent<Rune>().Wheel.SlowDown();
        Destroy(gameObject);
    }   // Activate //
}   // BoostSlow //
