using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The trophy pop-up. Trophies.trophy is hidden from the inspector, so the pop-up hands itself over.
/// </summary>
[RequireComponent(typeof(Animator))]
public class GameTrophy : MonoBehaviour
{
    public Text description;
    public Image icon;

    void Awake()
    {
        FindObjectOfType<Trophies>().trophy = this;
    }   // Awake //
}   // GameTrophy //
