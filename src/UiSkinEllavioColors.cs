/*
 * A sprite-set asset, made from the editor menu and indexed by Settings.Instance.ColorIndex.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "Ellavio/Create Ellavio Colors")]
public class UiSkinEllavioColors : ScriptableObject
{
    public ColorData[] Colors;

    [Serializable]
    public class ColorData
    {
        public Sprite ColorSwitcher;
        public Sprite Background;
    }
}
