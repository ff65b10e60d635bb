/*
 * A palette asset, made from the editor menu, whose Colors array is indexed by
 * Settings.Instance.ColorIndex.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "Altetia/Create Altetia Colors")]
public class UiSkinAltetiaColors : ScriptableObject
{
    public ColorData[] Colors;

    [Serializable]
    public class ColorData
    {
        public Color ColorBase;
        public Color ColorMedium;
        public Color ColorDark;
        public Sprite CommonButtonSprite;
    }
}
