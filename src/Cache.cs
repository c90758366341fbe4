using System;
using UnityEngine;

/// <summary>
/// Shared assets filled in by the scene: a ready and a selected material per stone colour, and the trophy
/// icons per tier.
/// </summary>
public class Cache : MonoBehaviour
{
    [Serializable]
    public class Materials
    {
        public Material[] ready;
        public Material[] selected;
    }

    [Serializable]
    public class Sprites
    {
        public Sprite[] trophiesBasic;
        public Sprite[] trophiesAdvanced;
        public Sprite[] trophiesExtreme;
    }

    public static Cache self;
    public Materials materials = new Materials();
    public Sprites sprites = new Sprites();

    void Awake()
    {
        self = this;
    }   // Awake //
}   // Cache //
