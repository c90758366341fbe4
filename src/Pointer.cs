using UnityEngine;

/// <summary>
/// Marks the quest that the next match must fulfil.
/// </summary>
public class Pointer : MonoBehaviour
{
    public void Move(int iIndex)
    {
        // Same spacing as the quests that Simon lays out.
        transform.localPosition = new Vector3(iIndex * 1.6f, 0f, 0f);
    }   // Move //
}   // Pointer //
