/*
 * Declares the enums shared across Dalberix: languages, popup and button kinds, preference keys,
 * in-app purchase states and errors, ad statuses, banner positions, interstitial scenarios and
 * push notification flags.
 */
namespace Dalberix {
	public enum eCHOCO_LANGUAGE {
		/// <summary>
		/// UNDEFINED is -1, outside the 0..11 range of real languages, so casting a valid array
		/// index never gives it.
		/// </summary>
		UNDEFINED = -1,
		FR = 0,
		EN = 1,
		DE = 2,
		ES = 3,
		IT = 4,
		PT = 5,
		NL = 6,
		RU = 7,
		TR = 8,
		JA = 9,
		ZH = 10,
		ZH_HANT = 11,
	}

	public enum eCHOCO_POPUP {
		NONE = -1,
		POPUP_OK = 0,
		POPUP_YES_NO = 1,
		POPUP_YES_NO_CANCEL = 2,
		POPUP_WAIT = 3,
		POPUP_CHOCOPUB_MSG = 4,
		/// <summary>
		/// COUNT is one past the last real popup (0..4), so it can size an array indexed by popup.
		/// NONE (-1) is not counted.
		/// </summary>
		COUNT = 5,
	}

	public enum eCHOCO_POPUP_BUTTON {
		NONE = -1,
		OK = 0,
		YES = 1,
		NO = 2,
		CANCEL = 3,
		/// <summary>
		/// COUNT is 4, one past CANCEL, so it can size a per-button array. NONE (-1) is not
		/// counted.
		/// </summary>
		COUNT = 4,
	}

	public enum eCHOCO_PREF {
		/// <summary>
		/// Keys run from 0 to 17 with no gaps, so a loop from PUBLISHER to BATCH_APIKEY_ANDROID
		/// visits every key.
		/// </summary>
		PUBLISHER = 0,
		PRODUCTNAME = 1,
		BUNDLE_IDENTIFIER = 2,
		BUNDLE_VERSION = 3,
		LITE = 4,
		CROSSMARKET_PRODUCT_ID = 5,
		MARKET = 6,
		GOOGLE_ANALYTICS_KEY = 7,
		ADS_NORLATRO_KEY = 8,
		ADS_UNITY_ADS_KEY = 9,
		ADS_MOPUB_INTERSTITIAL_KEY = 10,
		ADS_MOPUB_BANNERKEY_PHONE = 11,
		ADS_MOPUB_BANNERKEY_TABLET = 12,
		PUSH_GSM_SENDERID = 13,
		PUSH_NOTIF_FLAGS = 14,
		PUSH_IOS_LAUNCHOUNT = 15,
		BATCH_APIKEY_IOS = 16,
		BATCH_APIKEY_ANDROID = 17,
	}

	public enum eChocoInappSubscriptionStatus {
		NOT_YET_PURCHASED = 0,
		VALID = 1,
		EXPIRED = 2,
		CANCELLED = 3,
		ERROR = 4,
	}

	public enum eChocoInapp_Billing_State {
		/// <summary>
		/// Because READY shares the value 0, Enum.GetValues lists 0 twice, and ToString on 0 may
		/// print either SUCCESS or READY.
		/// </summary>
		SUCCESS = 0,
		SUCCESS_WITH_ERRORS = 1,
		CRITICAL_ERROR = 2,
		/// <summary>
		/// READY is SUCCESS under the name the purchase manager tests for.
		/// </summary>
		READY = SUCCESS,
	}

	public enum eChocoInapp_Error {
		/// <summary>
		/// Zero means no error, so default(eChocoInapp_Error) is CHOCOINAPP_NO_ERROR.
		/// </summary>
		CHOCOINAPP_NO_ERROR = 0,
		CHOCOINAPP_BILLER_NOT_READY = 1,
		CHOCOINAPP_BILLING_UNAVAILABLE = 2,
		CHOCOINAPP_NO_PRODUCTS = 3,
		CHOCOINAPP_NO_PRODUCT_DATA = 4,
		CHOCOINAPP_UNKNOWN_PRODUCTID = 5,
		CHOCOINAPP_INVALID_RECEIPT = 6,
		CHOCOINAPP_INITIALISE_FAILED_WITH_CRITICAL_ERROR = 7,
		CHOCOINAPP_NO_PRODUCTS_DEFINED = 8,
		CHOCOINAPP_ATTEMPTING_TO_PURCHASE_ALREADY_OWNED_NON_CONSUMABLE = 9,
		CHOCOINAPP_MISSING_PRODUCT = 10,
		CHOCOINAPP_SIGNATURE_INVALID = 11,
		CHOCOINAPP_PAYMENT_DECLINED = 12,
		CHOCOINAPP_ITEM_UNAVAILABLE = 13,
		CHOCOINAPP_UNKNOWN_ERROR = 14,
		CHOCOINAPP_MISMATCH_ITEMID = 15,
		CHOCOINAPP_INVALID_TOKEN = 16,
		CHOCOINAPP_PURCHASE_CANCELLED = 17,
		CHOCOINAPP_PURCHASE_FAILED = 18,
		CHOCOINAPP_NOTHING_TO_RESTORE = 19,
		CHOCOINAPP_EXPIRED_RECEIPT = 20,
		CHOCOINAPP_RESTORE_FAILED = 21,
	}

	public enum eChocoInapp_Type {
		Consumable = 0,
		NonConsumable = 1,
		Subscription = 2,
	}

	public enum eChocoPub_AdStatus {
		SUCCESS = 0,
		NOT_AVAILABLE = 1,
		FAILED = 2,
		CLICKED = 3,
		CLOSED = 4,
	}

	public enum eChocoPub_BannerPosition {
		/// <summary>
		/// NONE is the default argument of IChocoPub.Banner_Show.
		/// </summary>
		NONE = -1,
		TOPLEFT = 0,
		TOPCENTER = 1,
		TOPRIGHT = 2,
		CENTER = 3,
		BOTTOMLEFT = 4,
		BOTTOMCENTER = 5,
		BOTTOMRIGHT = 6,
	}

	public enum eChocoPub_BannerResizes {
		EXPANDED = 0,
		COLLAPSED = 1,
	}

	public enum eChocoPub_InterstitialScenario {
		COUNT_FREQUENCY = 0,
		SECONDS_FREQUENCY = 1,
		ALWAYS = 2,
	}

	/// <summary>
	/// With [Flags], ToString names each set bit. For example, BADGE|SOUND is 9 and prints "BADGE,
	/// SOUND".
	/// </summary>
	[System.Flags]
	public enum eChocoPush_NotificationFlags {
		NONE = 0,
		BADGE = 1,
		ALERT = 2,
		LIGHTS = 4,
		SOUND = 8,
		VIBRATE = 16,
	}
}
