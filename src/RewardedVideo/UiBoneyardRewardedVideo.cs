/*
 * Adds a rewarded-video panel and button to the boneyard, offered only on the local player's turn
 * and only when a video can reward. It reacts to boneyard open and close events. It also registers
 * a ready callback, so the offer can appear when a video becomes ready later. A click locks the
 * boneyard and starts the video. The reward callback then hides the panel. The cancel callback
 * hides it as well and also unlocks the boneyard.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RewardedVideo
{
    public class UiBoneyardRewardedVideo : MonoBehaviour, IActorOpenBoneyard, IActorCloseBoneyard
    {
        [Tooltip("Button Tile to Show the Ad")]
        public Button ButtonRewardedVideo;

        [Tooltip("Pointer to the Boneyard to get access of some methods")]
        public UiBoneyard UiBoneyard;

        [Tooltip("Extension of the Boneyard Panel")]
        public GameObject ContentExtension;

        [Tooltip("Button Rewarded Video Effect")]
        public ShiftOffsetLoop ButtonVFX;

        /// <summary>
        /// Set on click and cleared on each boneyard open and on cancel; while it is set,
        /// EnablePanel does nothing.
        /// </summary>
        private bool RewardedShown { get; set; }

        private void Awake()
        {
            GameEventsDispatcher.Instance.Subscribe(this);
            ButtonRewardedVideo.onClick.AddListener(OnClickRewardedVideoButton);
        }

        private void Start()
        {
            // Runs when a video becomes ready. It only turns the panel and button on, and only on
            // the local player's turn; it never hides anything.
            System.Action checkRewardedVideoState = () =>
            {
                var rewardedVideoReady = QuaneRioDominoRewardedVideo.Instance.RewardedVideoLogic.CanReward();
                var isMyTurn = ActorControllerRegistry.Instance.MyPlayer.IsMyTurn();
                if (rewardedVideoReady)
                {
                    if (isMyTurn)
                    {
                        EnableInteractable();
                        EnablePanel();
                    }
                }
            };
            QuaneRioDominoRewardedVideo.Instance.SetVideoReadyCallback(checkRewardedVideoState);
        }

        private void OnDestroy()
        {
            if (QuaneRioDominoRewardedVideo.Instance)
            {
                // Swaps in an empty callback so the rewarded-video singleton no longer calls into
                // this destroyed object.
                QuaneRioDominoRewardedVideo.Instance.SetVideoReadyCallback(() => { });
            }
            if (GameEventsDispatcher.Instance)
            {
                GameEventsDispatcher.Instance.Unsubscribe(this);
            }
        }

        void IActorOpenBoneyard.OnActorOpenBoneyard(ActorController actor)
        {
            // Reset here so a video used on an earlier opening does not keep the panel hidden this
            // time.
            RewardedShown = false;

            var isMyTurn = ActorControllerRegistry.Instance.MyPlayer.IsMyTurn();

            // The offer is only for the local player, who sits at the bottom, and only on their turn.
            if (!isMyTurn || actor.SeatType != ActorSeatType.Bottom)
            {
                DisablePanel();
                return;
            }

            var rewardedVideoReady = QuaneRioDominoRewardedVideo.Instance.RewardedVideoLogic.CanReward();
            if (rewardedVideoReady)
            {
                EnablePanel();
                EnableInteractable();
            }
            else
            {
                DisablePanel();
            }
        }

        private void OnClickRewardedVideoButton()
        {
            RewardedShown = true;
            // While locked, both tile drops and tile drags are refused, so no tile can be taken
            // while the video plays.
            UiBoneyard.Locked = true;
            DisableInteractable();
            QuaneRioDominoRewardedVideo.Instance.TryToShowRewardedVideo(CallbackRewardPlayer, CallbackCancelReward);
        }

        private void DisablePanel()
        {
            ContentExtension.gameObject.SetActive(false);
            ButtonVFX.SetShifting(false);
        }

        private void EnablePanel()
        {
            if (RewardedShown) { return; }

            ContentExtension.gameObject.SetActive(true);
            ButtonVFX.SetShifting(true);
        }

        private void DisableInteractable()
        {
            ButtonRewardedVideo.interactable = false;
        }

        private void EnableInteractable()
        {
            ButtonRewardedVideo.interactable = true;
        }

        private void CallbackRewardPlayer()
        {
            DisableInteractable();
            DisablePanel();
            QuaneRioDominoRewardedVideo.Instance.RewardPlayer();
        }

        private void CallbackCancelReward()
        {
            // Undoes the click's flag and lock; the button stays disabled until the next open or
            // ready callback turns it on again.
            RewardedShown = false;
            UiBoneyard.Locked = false;
            DisableInteractable();
            DisablePanel();
        }

        public void OnActorCloseBoneyard(ActorController actor)
        {
            DisablePanel();
        }
    }
}
