using UnityEngine;

/// <summary>
/// A boost riding on a stone, as a child of it. Selecting the stone activates it; a blinking stone
/// fouls it, and a fouled boost no longer fires.
/// </summary>
public abstract class BoostAbstract : MonoBehaviour
{
    /// <summary>
    /// The amount the boost is worth, set on the prefab.
    /// </summary>
    public int Data = 1;

    public abstract void Activate(Player iPlayer);

    public void Foul()
    {
        enabled = false;
    }   // Foul //
}   // BoostAbstract //
