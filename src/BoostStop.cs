using UnityEngine;

/// <summary>
/// Stops its stone's wheel and colours it.
/// </summary>
public class BoostStop : BoostAbstract
{
    public override void Activate(Player iPlayer)
    {
        transform.parent.GetComponent<Rune>().Wheel.Stop(true);
        Destroy(gameObject);
    }   // Activate //
}   // BoostStop //
