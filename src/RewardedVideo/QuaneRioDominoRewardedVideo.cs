/*
 * Scene singleton wrapping the FMAdsManager rewarded-video calls. TryToShowRewardedVideo requests
 * a video and, in the editor, grants the reward at once. RewardPlayer waits a short fixed delay,
 * then asks RewardedVideoLogic for a matching tile and hands it to the current player's actor
 * through OnRewardTileFromBoneyard. IsVideoAvailable and SetEnabled both report true in the
 * editor, so the reward flow runs without the ad service there.
 */
using System;
using System.Collections;
using UnityEngine;

namespace RewardedVideo
{
	public class QuaneRioDominoRewardedVideo : SingletonMonoBehaviour<QuaneRioDominoRewardedVideo>
	{
		[SerializeField] private QuaneRioDominoPopup PopupAlert;

		public bool IsEnabled { get; private set; }

		public RewardedVideoLogic RewardedVideoLogic { get; private set; }

		private const float delayToRewardPlayer = 0.65f;

		protected override void OnAwake()
		{
			RewardedVideoLogic = new RewardedVideoLogic();
		}

		public void TryToShowRewardedVideo(Action OnRewardUser, Action OnRewardCancel)
		{
			try
			{
				if (OnRewardCancel != null)
				{
					// The alert is appended to the caller's cancel handler, so a cancel runs that
					// handler first and then shows PopupAlert; a null cancel gets no alert.
					OnRewardCancel += () => PopupAlert.Show();
				}
				
				FMAdsManager.GetInstance().tryToShowRewardedVideo(OnRewardUser, OnRewardCancel);
				if (Application.isEditor)
				{
					// In the editor the reward is granted right after the request, whatever the ad
					// manager does.
					OnRewardUser.Invoke();
				}
			}
			catch (Exception e)
			{
				Debug.LogError("Rewarded Video QuaneRio Exception: " + e);
				// A failed request counts as cancelled, so the caller can undo what it locked.
				if (OnRewardCancel != null)
				{
					OnRewardCancel.Invoke();
				}
			}
		}

		public void SetVideoReadyCallback(Action OnRewardedVideoReady)
		{
			try
			{
				FMAdsManager.GetInstance().setOnRewardedVideoReadyAction(OnRewardedVideoReady);
			}
			catch (Exception e)
			{
				Debug.LogError("Rewarded Video QuaneRio Exception: " + e);
			}
		}

		public bool IsVideoAvailable()
		{

			if (Application.isEditor)
				return true;

			try
			{
				return FMAdsManager.GetInstance().isRewardedVideoAvailable();
			}
			catch (Exception e)
			{
				Debug.LogError("Rewarded Video QuaneRio Exception: " + e);
			}

			return false;
		}

		public void RewardPlayer()
		{
			// Only the boneyard-tile reward is granted, after 0.65 seconds of scaled time.
			StartCoroutine(RewardPlayerDelayed(RewardType.BoneyardTile, delayToRewardPlayer));
		}

		private IEnumerator RewardPlayerDelayed(RewardType type, float delayInSec)
		{
			yield return new WaitForSeconds(delayInSec);
			if (type == RewardType.BoneyardTile)
			{
				DominoLogic.Player playerReference = SingletonMonoBehaviour<GameController>.Instance.Mode.GetCurrentPlayer();
				// The reward goes to whichever actor, human or AI, the registry holds for the
				// current player.
				var currentActor = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.Get(playerReference);
				DominoLogic.Tile reward = RewardedVideoLogic.GiveMatchTileToUser();
				currentActor.OnRewardTileFromBoneyard(reward, type);
			}
		}

		public void SetEnabled(bool value)
		{
			Debug.Log(" Rewarded Video Enabled: " + value);

			IsEnabled = value;

			// Applied after the assignment, so SetEnabled(false) still leaves it enabled in the
			// editor.
			if (Application.isEditor)
			{
				IsEnabled = true;
			}
		}

		void Log(string s)
		{
		}
	}
}
