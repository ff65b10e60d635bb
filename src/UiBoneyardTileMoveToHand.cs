/*
 * Animates a hand tile's Content from where it sits toward a target pose, then hides it and tells
 * listeners it arrived. MoveToPlayerHand or MoveToProxyHand stores the destination hand and calls
 * StartMove, which records the start pose and sets IsMoving. From then on, Update blends position,
 * rotation and scale a little more each frame. Arrival happens when the move fraction reaches 1,
 * or at once through ForceFinishMoving. OnArriveToPosition puts Content back under this object,
 * deactivates it and emits IBoneyardTileArrive through the event dispatcher.
 */
using System;
using UnityEngine;

public partial class UiBoneyardTileMoveToHand : MonoBehaviour
{
    public RectTransform BoneyardTransform;
    public RectTransform Content;
    public Vector2 TargetSize;

    public float MoveTime = 0.2f;
    public float RotationTime = 0.1f;
    /// <summary>
    /// Applied only when SetToRewardTime copies it into MoveTime, which slows every later move from
    /// the default 0.2 s to 0.5 s.
    /// </summary>
    public const float MoveTimeWhileReward = 0.5f;

    public bool IsMoving { get; private set; }

    private Vector3 startPosition;
    private Quaternion startRotation;
    private Vector3 startScale;

    /// <summary>
    /// Fractions of the way from the start pose to the target; Vector3.Lerp and Quaternion.Lerp
    /// clamp them, so values past 1 leave Content on the target.
    /// </summary>
    private float moveLerp;
    private float rotateLerp;

    private UiMyHandTileList myHandList;
    private UiProxyHandTileList proxyHandList;

#region public method

    public void MoveToPlayerHand(UiMyHandTileList myHandList)
    {
        this.myHandList = myHandList;
        StartMove();
    }

    public void MoveToProxyHand(UiProxyHandTileList proxyHandList)
    {
        this.proxyHandList = proxyHandList;
        StartMove();
    }

    /// <summary>
    /// The start pose is read before reparenting, and SetParent keeps world position by default, so
    /// the tile does not jump when it moves under BoneyardTransform.
    /// </summary>
    private void StartMove()
    {
        IsMoving = true;
        startPosition = Content.position;
        startRotation = Content.rotation;
        startScale = Content.localScale;

        Content.SetParent(BoneyardTransform);
    }

    public void ForceFinishMoving()
    {
        OnArriveToPosition();
    }

#endregion

    private void Awake()
    {
        IsMoving = false;
    }

    /// <summary>
    /// The target is fetched again every frame, so a target that moves while the tile is flying is
    /// still followed.
    /// </summary>
    private void Update()
    {
        if (IsMoving)
        {
            Vector3 targetPosition;
            Quaternion targetRotation;
            Vector3 targetScale;
            GetTargetOrientation(out targetPosition, out targetRotation, out targetScale);
            // Example: with MoveTime 0.2 and 16 ms frames, moveLerp grows by 0.08 per frame and
            // reaches 1 in about 13 frames. With RotationTime 0.1, rotation and scale finish in
            // about half that time.
            moveLerp += Time.deltaTime / MoveTime;
            rotateLerp += Time.deltaTime / RotationTime;
            Content.position = Vector3.Lerp(startPosition, targetPosition, moveLerp);
            Content.rotation = Quaternion.Lerp(startRotation, targetRotation, rotateLerp);
            Content.localScale = Vector3.Lerp(startScale, targetScale, rotateLerp);

            if (moveLerp >= 1.0f)
            {
                OnArriveToPosition();
            }
        }
    }

    /// <summary>
    /// Held in a static field, so one delegate instance serves every arrival.
    /// </summary>
    private static Action<IBoneyardTileArrive> arriveNotification = (i) =>
    {
        i.OnBoneyardTileArrive();
    };

    /// <summary>
    /// Only the position is set to the target here. Rotation and scale keep whatever the last
    /// Update applied, or the start values if ForceFinishMoving runs before any frame.
    /// </summary>
    private void OnArriveToPosition()
    {
        Vector3 targetPosition;
        Quaternion targetRotation;
        Vector3 targetScale;
        GetTargetOrientation(out targetPosition, out targetRotation, out targetScale);

        IsMoving = false;

        Content.SetParent(this.transform);
        Content.position = targetPosition;

        Content.gameObject.SetActive(false);

        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit(arriveNotification);
    }

    public void SetToRewardTime()
    {
        MoveTime = MoveTimeWhileReward;
    }
}
