/*
 * Asset type for the Draw mode settings.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Configs/Game Mode/Draw")]
public class GameModeConfigDraw : GameModeConfig
{
}
