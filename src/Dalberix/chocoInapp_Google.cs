/*
 * Supplies per-store receipt checks for subscriptions, plus the item record that the purchasing
 * component keeps for each product. ChocoInapp_MarketFactory picks a market subclass from
 * Unibill's billing platform. A caller starts a check with Receipt_VerifyInStore; the subclass
 * does its store-specific work and finishes through Receipt_Verified. Receipt_Verified marks the
 * item verified, sets its subscription status from the error code and then calls the stored
 * callback. chocoInapp_Item copies a Unibill product's details when constructed, then carries the
 * verification state, status and dates set by the markets. The Google Play market reads
 * subscription start and expiry times from a JSON reply to derive trial, expiry and original
 * purchase date.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Unibill;
using Unibill.Impl;

namespace Dalberix
{
    public class ChocoInapp_MarketFactory
    {
        public static chocoInapp_AbstractMarket CreateMarket()
        {
            chocoInapp_AbstractMarket market = null;

            if (Unibiller.BillingPlatform == BillingPlatform.GooglePlay)
            {
                market = new chocoInapp_GooglePlayMarket();
            }
            else if (Unibiller.BillingPlatform == BillingPlatform.AmazonAppstore)
            {
                market = new chocoInapp_AmazonMarket();
            }
            else if (Unibiller.BillingPlatform == BillingPlatform.SamsungApps)
            {
                market = new chocoInapp_SamsungMarket();
            }
            else if (Unibiller.BillingPlatform == BillingPlatform.UnityEditor)
            {
                // The Unity editor uses the Google Play market.
                market = new chocoInapp_GooglePlayMarket();
            }
            else
            {
                // Any other platform leaves the market null.
                Debug.LogError("You should specify a market in Inventory Editor. No market specified");
            }

            return market;
        }
    }

    public abstract class chocoInapp_AbstractMarket
    {
        /// <summary>
        /// Holds a single callback. Each Receipt_VerifyInStore call replaces it, so checks started
        /// earlier also report to the most recent callback.
        /// </summary>
        public Action<chocoInapp_Item, eChocoInapp_Error> Receipt_onVerifiedCB;

        public virtual bool IsMarketAvailable()
        {
            return true;
        }

        public void Receipt_VerifyInStore(chocoInapp_Item item, Action<chocoInapp_Item, eChocoInapp_Error> onVerifiedCB)
        {
            // Stored before the store-specific step, because that step may call Receipt_Verified
            // synchronously.
            Receipt_onVerifiedCB = onVerifiedCB;
            Receipt_VerifyInStoreSpecific(item);
        }

        protected abstract void Receipt_VerifyInStoreSpecific(chocoInapp_Item item);

        protected void Receipt_Verified(chocoInapp_Item item, eChocoInapp_Error err)
        {
            // Marks the item verified before the callback runs; Restore_onReceiptVerified relies
            // on this when it checks whether any item is still unverified.
            item.Verified(err);

            // Error codes not listed here, such as INVALID_TOKEN, leave the subscription status
            // unchanged.
            switch (err)
            {
                case eChocoInapp_Error.CHOCOINAPP_EXPIRED_RECEIPT:
                    item.SetSubscriptionStatus(eChocoInappSubscriptionStatus.EXPIRED);
                    break;

                case eChocoInapp_Error.CHOCOINAPP_INVALID_RECEIPT:
                    item.SetSubscriptionStatus(eChocoInappSubscriptionStatus.ERROR);
                    break;

                case eChocoInapp_Error.CHOCOINAPP_NO_ERROR:
                    item.SetSubscriptionStatus(eChocoInappSubscriptionStatus.VALID);
                    break;

                case eChocoInapp_Error.CHOCOINAPP_NOTHING_TO_RESTORE:
                    item.SetSubscriptionStatus(eChocoInappSubscriptionStatus.NOT_YET_PURCHASED);
                    break;
            }

            if (Receipt_onVerifiedCB != null)
            {
                Receipt_onVerifiedCB(item, err);
            }
        }
    }


    public class chocoInapp_GooglePlayMarket : chocoInapp_AbstractMarket
    {
        private enum eGoogleUnibillReceiptFields
        {
            ORDER_ID,
            PACKAGE_NAME,
            PRODUCT_ID,
            PURCHASE_TIME,
            STATE,
            TOKEN,
            IS_VALID
        }
        private static readonly int     DAYS_TRIAL = 7;
        /// <summary>
        /// Seven days in milliseconds: 7 × 24 × 60 × 60 × 1000 = 604,800,000, which fits in an int.
        /// </summary>
        private static readonly int     kTRIAL_TIME = (DAYS_TRIAL * 24 * 60 * 60 * 1000);

        private enum eGoogleReceiptFields
        {
            START_TIME,
            EXPIRE_TIME,
            IS_VALID
        }
        /// <summary>
        /// Indexed by eGoogleReceiptFields, so this list and that enum must stay in the same order.
        /// </summary>
        private static readonly string[] s_strGoogleReceiptFieldsName = {
            "startTimeMillis",
            "expiryTimeMillis",
            "autoRenewing"
        };

        public override bool IsMarketAvailable()
        {
            return chocoPlugins.Instance().HasStoreAccount();
        }

        protected override void Receipt_VerifyInStoreSpecific(chocoInapp_Item item)
        {
            // A null or empty receipt is reported at once as nothing to restore, which sets the
            // status to NOT_YET_PURCHASED.
            if (String.IsNullOrEmpty(item.GetReceipt()))
            {
                this.Receipt_Verified(item, eChocoInapp_Error.CHOCOINAPP_NOTHING_TO_RESTORE);
                return;
            }
        }

        private bool onTokenReceived(string json, chocoInapp_Item item)
        {
            return true;
        }

        private bool onReceiptVerified(string json, chocoInapp_Item item)
        {
            Dictionary<string, object> result = Unibill.Impl.MiniJSON.jsonDecode(json) as Dictionary<string, object>;

            // A reply that cannot be decoded, or one with an "error" key, reports INVALID_TOKEN
            // and leaves the item's dates untouched.
            if (result == null || result.ContainsKey("error"))
            {
                this.Receipt_Verified(item, eChocoInapp_Error.CHOCOINAPP_INVALID_TOKEN);
                return false;
            }

            // Both fields must be present as strings. A missing key makes the indexer throw, and a
            // non-string value becomes null, which Int64.Parse rejects.
            string strStartMillisecond = result[s_strGoogleReceiptFieldsName[(int)eGoogleReceiptFields.START_TIME]] as string;
            string strEndMillisecond = result[s_strGoogleReceiptFieldsName[(int)eGoogleReceiptFields.EXPIRE_TIME]] as string;

            long nStartMillisecond = Int64.Parse(strStartMillisecond);
            long nEndMillisecond = Int64.Parse(strEndMillisecond);

            // Counts as a trial when the whole period is at most seven days. With start 0 and
            // expiry 500,000,000, 604,800,000 >= 500,000,000, so it is a trial; with expiry
            // 700,000,000 it is not.
            bool bIsTrial = (nStartMillisecond + kTRIAL_TIME) >= nEndMillisecond;

            DateTime expireDatetime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Milliseconds count from the Unix epoch in UTC; for example, 86,400,000 gives
            // 1970-01-02.
            expireDatetime = expireDatetime.AddMilliseconds(nEndMillisecond);
            // Expired when the expiry instant is earlier than DateTime.Today.
            bool bExpired = (expireDatetime < DateTime.Today);

            // Subscription은 처음 시작한 날짜를 필요로 함
            DateTime originalPurchaseDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            originalPurchaseDate = originalPurchaseDate.AddMilliseconds(nStartMillisecond);

            item.SetInTrialPeriod(bIsTrial);
            item.SetSuscriptionExpireDate(expireDatetime);
            item.SetOriginalPurchaseDate(originalPurchaseDate);

            eChocoInapp_Error error_code = bExpired == true ? eChocoInapp_Error.CHOCOINAPP_EXPIRED_RECEIPT : eChocoInapp_Error.CHOCOINAPP_NO_ERROR;
            // The dates are set on the item before Receipt_Verified, so the callback sees them.
            this.Receipt_Verified(item, error_code);

            return true;
        }
    }

    public class chocoInapp_SamsungMarket : chocoInapp_AbstractMarket
    {
        protected override void Receipt_VerifyInStoreSpecific(chocoInapp_Item item)
        {
            // Always reports nothing to restore at once, so subscriptions on this store end as
            // NOT_YET_PURCHASED after verification.
            Receipt_Verified(item, eChocoInapp_Error.CHOCOINAPP_NOTHING_TO_RESTORE);
        }
    }


    public class chocoInapp_AmazonMarket : chocoInapp_AbstractMarket
    {
        protected override void Receipt_VerifyInStoreSpecific(chocoInapp_Item item)
        {
            // Gives the same immediate outcome as the Samsung market.
            Receipt_Verified(item, eChocoInapp_Error.CHOCOINAPP_NOTHING_TO_RESTORE);
        }
    }

    /// <summary>
    /// A snapshot of a Unibill product plus its verification and subscription state. chocoInapp
    /// builds a new one whenever a product's receipt changes rather than updating the old one.
    /// </summary>
    public class chocoInapp_Item
    {
        private eChocoInapp_Type m_Type;
        private eChocoInappSubscriptionStatus m_SubscriptionStatus;
        private eChocoInapp_Error m_VerifyError;

        private bool m_bIsReceiptEncoded;
        private bool m_isAvailableForPurchase;
        private bool m_isTrial;
        private bool m_bShouldVerify = false;

        private string m_id;
        private string m_Name;
        private string m_Title;
        private string m_Description;
        private string m_Receipt;
        private string m_Currency;

        private float m_Price;
        private int m_Count;

        private string m_OriginalOfferName;

        private DateTime m_OriginalPurchaseDate;
        private DateTime m_ExpireDate;

        private long m_LastDownload;

        private string m_TransactionId;
        private string m_OriginalTransactionId;

        public chocoInapp_Item(PurchasableItem item, string receipt)
        {
            m_id = item.Id;
            m_Name = item.name;
            m_Title = item.localizedTitle;
            m_Description = item.localizedDescription;
            m_Type = (eChocoInapp_Type)item.PurchaseType;
            m_Currency = item.isoCurrencySymbol;
            m_Price = (float)item.priceInLocalCurrency;

            // Until a market calls Verified, the item holds the NOT_YET_PURCHASED status and an
            // INVALID_RECEIPT verification error.
            m_SubscriptionStatus = eChocoInappSubscriptionStatus.NOT_YET_PURCHASED;
            m_VerifyError = eChocoInapp_Error.CHOCOINAPP_INVALID_RECEIPT;
            m_isAvailableForPurchase = item.AvailableToPurchase;

            m_isTrial = false;
            // Receipts are treated as already encoded unless SetIsReceiptEncoded(false) is called.
            m_bIsReceiptEncoded = true;

            m_Receipt = receipt;
            m_Count = Unibiller.GetPurchaseCount(item);

            // Only subscriptions need store verification; every other type counts as verified
            // immediately.
            m_bShouldVerify = m_Type == eChocoInapp_Type.Subscription;
        }

        public string GetId()
        {
            return m_id;
        }

        public string GetName()
        {
            return m_Name;
        }

        public string GetTitle()
        {
            return m_Title;
        }

        public eChocoInapp_Type GetInappType()
        {
            return m_Type;
        }

        public string GetDescription()
        {
            return m_Description;
        }

        public bool isAvailableToPurchase()
        {
            return m_isAvailableForPurchase;
        }

        public string GetCurrency()
        {
            return m_Currency;
        }

        public float GetPrice()
        {
            return m_Price;
        }

        public int GetCount()
        {
            return m_Count;
        }

        public string GetReceipt()
        {
            return m_Receipt;
        }

        public string GetEncodedReceipt()
        {
            // An unencoded receipt is converted to Base64 of its ASCII bytes, e.g. "ab" becomes
            // "YWI=". Characters outside ASCII become '?' before encoding.
            if (m_bIsReceiptEncoded)
            {
                return GetReceipt();
            }
            else
            {
                byte[] stringBytes = System.Text.Encoding.ASCII.GetBytes(GetReceipt());
                string base64 = Convert.ToBase64String(stringBytes);
                return base64;
            }
        }

        /// <summary>
        /// True for non-subscriptions from construction, and for subscriptions once Verified has
        /// run.
        /// </summary>
        public bool isVerified()
        {
            return !m_bShouldVerify;
        }

        public bool isSubscriptionValid()
        {
            return m_SubscriptionStatus == eChocoInappSubscriptionStatus.VALID;
        }

        public bool IsInTrialPeriod()
        {
            return m_isTrial;
        }

        public DateTime GetSuscriptionExpireDate()
        {
            return m_ExpireDate;
        }

        public string GetTransactionId()
        {
            return m_TransactionId;
        }

        public string GetOriginalTransactionID()
        {
            return m_OriginalTransactionId;
        }

        public DateTime GetOriginalPurchaseDate()
        {
            return m_OriginalPurchaseDate;
        }

        public string GetOfferName()
        {
            return m_OriginalOfferName;
        }

        public eChocoInappSubscriptionStatus GetSubscriptionStatus()
        {
            return m_SubscriptionStatus;
        }

        public eChocoInapp_Error GetVerificationError()
        {
            return m_VerifyError;
        }

        public void SetIsReceiptEncoded(bool bEncoded)
        {
            m_bIsReceiptEncoded = bEncoded;
        }

        public void SetInTrialPeriod(bool bTrial)
        {
            m_isTrial = bTrial;
        }

        public void SetSuscriptionExpireDate(DateTime date)
        {
            m_ExpireDate = date;
        }

        public void SetTransactionId(string id)
        {
            m_TransactionId = id;
        }

        public void SetOriginalTransactionID(string id)
        {
            m_OriginalTransactionId = id;
        }

        public void SetOriginalPurchaseDate(DateTime date)
        {
            m_OriginalPurchaseDate = date;
        }

        public void SetOfferName(string name)
        {
            m_OriginalOfferName = name;
        }

        public void SetSubscriptionStatus(eChocoInappSubscriptionStatus status)
        {
            m_SubscriptionStatus = status;
        }

        public void SetAndroidReceipt(string data)
        {
            m_Receipt = data;
        }

        /// <summary>
        /// Clears the pending flag whatever the error, so a failed check still counts as verified.
        /// </summary>
        public void Verified(eChocoInapp_Error verifyError)
        {
            m_VerifyError = verifyError;
            m_bShouldVerify = false;
        }
    }

}
