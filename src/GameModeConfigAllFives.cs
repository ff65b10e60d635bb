/*
 * Asset type for the All Fives mode settings.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Configs/Game Mode/All Fives")]
public class GameModeConfigAllFives : GameModeConfig
{
}
