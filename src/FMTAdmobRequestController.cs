/*
 * Limits ad requests separately for each ad type. Each type may be granted a fixed number of
 * requests, then it is refused until the timeout has passed since its last granted request or an
 * impression resets it. One lazily created instance holds two per-type tables: a request count and
 * a last-request time. CanRequestNewAd and GetNumConsecutiveRequests both run
 * CheckTimeoutExpiration before they read the count.
 */
using System;
using UnityEngine;


public class FMTAdmobRequestController {

	private const double TIMEOUT_IN_SECONDS = 10.0f;
	private const int MAX_REQUESTS_UNTIL_TIMEOUT = 3;

	#region PRIVATE_METHODS
	private FMTAdmobRequestController() {
		this.TimeoutInSecods = TIMEOUT_IN_SECONDS;
		this.MaxRequestsUntilTimeout = MAX_REQUESTS_UNTIL_TIMEOUT;
		
		// Other methods read these tables by indexer and never add keys, so every ad type callers
		// use needs an entry here.
		this.currentNumRequestsByAdType = new SerialDic<FMAdType,int>();
		this.currentNumRequestsByAdType[FMAdType.BANNER] = 0;
		this.currentNumRequestsByAdType[FMAdType.INTERSTITIAL] = 0;
		this.currentNumRequestsByAdType[FMAdType.MEDIUM_RECT] = 0;
		this.currentNumRequestsByAdType[FMAdType.REWARDED_VIDEO] = 0;

		this.lastRequestTimeByAdType = new SerialDic<FMAdType, DateTime>();
		// MinValue makes the first timeout check pass, so each type starts with a fresh count.
		this.lastRequestTimeByAdType[FMAdType.BANNER] = DateTime.MinValue;
		this.lastRequestTimeByAdType[FMAdType.INTERSTITIAL] = DateTime.MinValue;
		this.lastRequestTimeByAdType[FMAdType.MEDIUM_RECT] = DateTime.MinValue;
		this.lastRequestTimeByAdType[FMAdType.REWARDED_VIDEO] = DateTime.MinValue;
	}
	#endregion

	#region MODEL_DATA
	private SerialDic<FMAdType, int> currentNumRequestsByAdType;
	private SerialDic<FMAdType, DateTime> lastRequestTimeByAdType;
	private static FMTAdmobRequestController instance;
	#endregion
	
	#region PUBLIC_METHODS
	public double TimeoutInSecods { get; private set; }
	public int MaxRequestsUntilTimeout { get; private set; }

	public static FMTAdmobRequestController GetInstance() {
		if (instance == null) {
			instance = new FMTAdmobRequestController();
		}

		return instance;
	}

	public bool CanRequestNewAd(FMAdType adType) {
		bool canRequest = false;

		this.CheckTimeoutExpiration(adType);

		// With a limit of 3, the first three calls within 10 seconds are granted and the fourth is
		// refused. Each grant restarts the timer, so the block ends 10 seconds after the third
		// grant.
		if (currentNumRequestsByAdType[adType] < this.MaxRequestsUntilTimeout) {
			lastRequestTimeByAdType[adType] = DateTime.UtcNow;
			canRequest = true;
			currentNumRequestsByAdType[adType]++;
		}

		return canRequest;		
	}

	public int GetNumConsecutiveRequests(FMAdType adType) {
		this.CheckTimeoutExpiration(adType);

		// Returns the requests still allowed, for example 3 - 1 = 2 after one grant.
		return this.MaxRequestsUntilTimeout - currentNumRequestsByAdType[adType];
	}

	public void RegisterImpression(FMAdType adType) {
		// Clears the count but leaves the last-request time unchanged.
		currentNumRequestsByAdType[adType] = 0;
	}
	#endregion

	#region PRIVATE_METHODS
	private void CheckTimeoutExpiration(FMAdType adType) {
		DateTime now = DateTime.UtcNow;
		
		if ((now - lastRequestTimeByAdType[adType]).TotalSeconds >= this.TimeoutInSecods) {
			currentNumRequestsByAdType[adType] = 0;
		}
	}

	private string NameFromAdType(FMAdType adType) {
		if (adType == FMAdType.BANNER) {
			return "BANNER";
		} else if (adType == FMAdType.INTERSTITIAL) {
			return "INTERSTITIAL";
		} else if (adType == FMAdType.MEDIUM_RECT) {
			return "MREC";
		} else if (adType == FMAdType.REWARDED_VIDEO) {
			return "REWARDED_VIDEO";
		}

		// Any type not listed above maps to an empty name.
		return string.Empty;
	}
	#endregion
}
