/*
 * Holds the shared settings asset: save slot id, AI defaults and delays, player delays, the
 * settings for each game mode, per-platform options and the order of the menu buttons.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Configs/Common")]
public class GameConfig : ScriptableObject
{
    [Header("Game")]
    public string GameStateId;
    public string PrivacyAndPolicyLink;
    public string UserAgreementLink;

    [Header("Ai Config")]
    public AiDifficultyLevel DefaultDifficultyLevel;

    [Header("Game Flow")]
    public bool ShowGameSetupOnPlayButtons = false;

    [Header("Game Modes")]
    public GameModeConfigDraw ModeDraw;
    public GameModeConfigBlock ModeBlock;
    public GameModeConfigAllFives ModeAllFives;

    [Header("Platforms Config")] 
    public GamePlatformConfig Android;
    public GamePlatformConfig IOS;

    public float AiDelayIfTurnScore = 1;
    public float AiDelayOnDecision = 1;
    public float AiDelayToOpenBoneyard = 1;
    public float AiDelayToCloseBoneyard = 1;
    public float AiDelayToTakeFromBoneyard = 1;

    [Header("Player Config")]
    public float PlayerDelayIfTurnScore = 2;
    public float PlayerDelayToPassTurn = 1;
    public float PlayerDelayToOpenBoneyard = 1;
    public float PlayerDelayToCloseBoneyard = 1;

    public List<GameModeType> MenuButtonsOrder = new List<GameModeType>();

    /// <summary>
    /// Returns the Android entry; the IOS field is not read here.
    /// </summary>
    public GamePlatformConfig GetPlatformConfig()
    {
        return Android;
    }

    /// <summary>
    /// Maps a mode type to its asset; a type with no case throws ArgumentException.
    /// </summary>
    public GameModeConfig GetGameMode(GameModeType type)
    {
        switch (type)
        {
            case GameModeType.AllFives: return ModeAllFives;
            case GameModeType.Block: return ModeBlock;
            case GameModeType.Draw: return ModeDraw;
        }

        throw new System.ArgumentException("Unkown game mode type: " + type);
    }
}
