/*
 * Declares the enums and callback delegate types for Batch's ads, code redemption and restore.
 * Each delegate passes a placement name, a code, an offer, a feature list or a failure reason to a
 * subscribed handler.
 */
using System;
using System.Collections.Generic;

namespace Batch {
	/// <summary>
	/// Same single string placement signature as InterstitialReadyHandler, so a method written for
	/// one also fits the other.
	/// </summary>
	[Obsolete("Use InterstitialReadyHandler")]
	public delegate void AdAvailableForPlacementHandler(string placement);

	/// <summary>
	/// NETWORK_ERROR is 0 here and in FailReason, but UNEXPECTED_ERROR is 3 here and 4 there, so
	/// convert between the two by name.
	/// </summary>
	public enum AdsError {
		NETWORK_ERROR = 0,
		NO_AD_AVAILABLE = 1,
		UNKNOWN_PLACEMENT = 2,
		UNEXPECTED_ERROR = 3,
	}

	/// <summary>
	/// Notification kinds, one bit each, combined with |.
	/// </summary>
	public enum AndroidNotificationType {
		/// <summary>
		/// None is the empty set. Sound|Alert gives 9. These values differ from
		/// eChocoPush_NotificationFlags (Sound 1 vs 8, Vibrate 2 vs 16, Alert 8 vs 2), and only
		/// Lights is 4 in both.
		/// </summary>
		None = 0,
		Sound = 1,
		Vibrate = 2,
		Lights = 4,
		Alert = 8,
	}

	public enum CodeErrorInfoType {
		OFFER_PAUSED = 0,
		OFFER_ALREADY_ACQUIRED = 1,
		ALREADY_CONSUMED = 2,
		OFFER_CAPPED = 3,
		OFFER_EXPIRED = 4,
		UNKNOWN_CODE = 5,
		MISSING_CONDITIONS = 6,
		OFFER_UNSUPPORTED = 7,
		OFFER_NOT_STARTED = 8,
		USER_NOT_TARGETED = 9,
		SERVER_ERROR = 10,
	}

	public enum FailReason {
		NETWORK_ERROR = 0,
		INVALID_API_KEY = 1,
		DEACTIVATED_API_KEY = 2,
		INVALID_CODE = 3,
		UNEXPECTED_ERROR = 4,
		MISMATCH_CONDITIONS = 5,
	}

	[Obsolete("Use FailedToLoadInterstitialForPlacementHandler")]
	public delegate void FailedToLoadAdForPlacementHandler(string placement);

	public delegate void FailedToLoadInterstitialHandler(string placement);

	/// <summary>
	/// Bit order differs from eChocoPush_NotificationFlags (Sound is 2 here, 8 there), so map by
	/// name.
	/// </summary>
	public enum IOSNotificationType {
		None = 0,
		Badge = 1,
		Sound = 2,
		Alert = 4,
	}

	public delegate void InterstitialReadyHandler(string placement);
	public delegate void RedeemAutomaticOfferHandler(Offer offer);
	/// <summary>
	/// This has the same signature as RedeemURLFailedHandler, and the two success handlers share
	/// one too, so one method can serve both the code path and the URL path.
	/// </summary>
	public delegate void RedeemCodeFailedHandler(string code, FailReason reason, CodeErrorInfo infos);
	public delegate void RedeemCodeSuccessHandler(string code, Offer offer);
	public delegate void RedeemURLCodeFoundHandler(string code);
	public delegate void RedeemURLFailedHandler(string code, FailReason reason, CodeErrorInfo infos);
	public delegate void RedeemURLSuccessHandler(string code, Offer offer);
	public delegate void RestoreFailedHandler(FailReason reason);
	public delegate void RestoreSuccessHandler(List<Feature> features);
}
