/*
 * Sweeps played tiles off the right side of the screen when a match or a game ends. A finishing
 * event starts a coroutine that waits, collects the tile views marked as on the table, and moves
 * them one at a time. A match start or a match load stops a sweep that is still running. The
 * subscription to the event dispatcher lasts from Awake to OnDestroy.
 */
using DominoLogic;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TableCleaning : MonoBehaviour, IMatchFinished, IGameFinished, IMatchStart, IMatchLoad {

    public float DelayBeforeStart = 1f;
    public float DelayBetweenTiles = 0.5f;
    public float OffsetFromScreenRightSide = 5f;
    Coroutine cleaningAnimationRoutine;

    void Awake() {
        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
    }

    void OnDestroy() {
        // Skips unsubscribing when the dispatcher is missing or already destroyed.
        if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance) {
            SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
        }
    }

    void IMatchLoad.OnMatchLoad() {
        if (cleaningAnimationRoutine != null) {
            StopCoroutine(cleaningAnimationRoutine);
        }
    }

    void IMatchStart.OnMatchStart() {
        if (cleaningAnimationRoutine != null) {
            StopCoroutine(cleaningAnimationRoutine);
        }
    }

    void IMatchFinished.OnMatchFinished(int betterTeam) {
        // The reference is kept so OnMatchStart or OnMatchLoad can stop the sweep.
        cleaningAnimationRoutine = StartCoroutine(CleaningAnimationRoutine());
    }

    void IGameFinished.OnGameFinished(int winningTeam, GameFinishedReason reason) {
        cleaningAnimationRoutine = StartCoroutine(CleaningAnimationRoutine());
    }

    IEnumerator CleaningAnimationRoutine() {
        yield return GamePause.Wait(DelayBeforeStart);
        List<TileView> tilesOnTable = SingletonMonoBehaviour<TileViewRegistry>.Instance.GetAll().FindAll(i => i.TileReference.IsOnTable);

        // Sorted by descending x, so the rightmost tile leaves first.
        tilesOnTable.Sort((t1, t2) => t2.transform.position.x.CompareTo(t1.transform.position.x));
        foreach (TileView tileView in tilesOnTable) {
            Vector3 position = CalcDestinationPositionForTile(tileView.transform.position);
            tileView.Motion.CleanTableMove(position);
            yield return new WaitForSeconds(DelayBetweenTiles);
        }
    }

    Vector3 CalcDestinationPositionForTile(Vector3 tilePositionOnBoard) {
        // World x of the screen's right edge plus the offset. The tile keeps its y and z, so it
        // slides horizontally off screen.
        float cameraRightSideEdge = Camera.main.ScreenToWorldPoint(Vector3.right * Screen.width).x + OffsetFromScreenRightSide;
        return new Vector3(cameraRightSideEdge, tilePositionOnBoard.y, tilePositionOnBoard.z);
    }
}
