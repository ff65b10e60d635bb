/*
 * Splash step that starts game initialisation, waits for it, then goes to the Game scene to resume
 * a saved game, or to the Menu otherwise.
 */
using System.Collections;
using UnityEngine;

public class Loader : MonoBehaviour
{
    public float Delay = 1;

    IEnumerator Start()
    {
        SingletonMonoBehaviour<QuaneRioDominoInitializer>.Instance.Initialize();

        // The fixed delay runs before the readiness check, so this screen shows for at least Delay
        // seconds even when initialisation finishes at once.
        yield return new WaitForSeconds(Delay);

        yield return new WaitUntil(() => SingletonMonoBehaviour<QuaneRioDominoInitializer>.Instance.Initialized);

        var hasSavedGame = SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState().IsSavedGame();
        var lastSceneWasGame = SceneType.Game == SingletonMonoBehaviour<GameData>.Instance.State.LastScene;

        // Both are needed: a saved game alone still goes to Menu when the last recorded scene was
        // not Game.
        if (hasSavedGame && lastSceneWasGame)
        {
            SingletonMonoBehaviour<SceneLoader>.Instance.Load(SceneType.Game);
        }
        else
        {
            SingletonMonoBehaviour<SceneLoader>.Instance.Load(SceneType.Menu);
        }
    }
}
