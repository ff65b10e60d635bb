/*
 * Asset type for the Block mode settings.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Configs/Game Mode/Block")]
public class GameModeConfigBlock : GameModeConfig
{
}
