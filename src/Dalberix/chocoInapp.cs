/*
 * Wraps the Unibill purchasing library in a single persistent MonoBehaviour and reports results to
 * listeners through three static events. StartInapp hooks the Unibill events and initialises the
 * library. Once it is ready, onBillerReady builds m_ItemLists with one chocoInapp_Item per
 * purchasable product, and later events replace those entries. The m_bRestoreItems flag is cleared
 * by Purchase and set by StartInapp and RestorePurchases; it decides whether a completed
 * transaction raises the purchase callback. Subscriptions are not reported directly: they go
 * through the market object created in Awake, whose result arrives in Purchase_onReceiptVerified
 * or Restore_onReceiptVerified.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Unibill;

namespace Dalberix
{
    public class chocoInapp : MonoBehaviour
    {
        public static event Action<eChocoInapp_Billing_State> m_onReadyForPurchaseCB;
        public static event Action<eChocoInapp_Error> m_onRestoreCompletedCB;
        public static event Action<chocoInapp_Item, eChocoInapp_Error> m_onPurchaseCompletedCB;

        private chocoInapp_AbstractMarket m_Market;
        private Dictionary<Unibill.PurchaseFailureReason, eChocoInapp_Error> m_ErrorCode = new Dictionary<Unibill.PurchaseFailureReason, eChocoInapp_Error>();
        private Dictionary<string, chocoInapp_Item> m_ItemLists = new Dictionary<string, chocoInapp_Item>();
        /// <summary>
        /// When true, completed transactions only update the stored item. When false, the next
        /// completion also raises the purchase callback.
        /// </summary>
        private bool m_bRestoreItems = true;

        static chocoInapp s_Instance = null;

        /// <summary>
        /// A flat list of pairs: each even entry is cast to a Unibill PurchaseFailureReason and the
        /// entry after it to the eChocoInapp_Error it maps to, giving eight mappings.
        /// </summary>
        static readonly int[] s_Unibill_To_ChocoInapp_Error = {
            0, 1,
            1, 2,
            2, 9,
            3, 13,
            4, 11,
            5, 17,
            6, 12,
            7, 14
        };

        private void Awake()
        {
            // When another copy of the component exists in the scene, this copy removes its own
            // GameObject.
            if (FindObjectsOfType<chocoInapp>().Length > 1)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);

            for (int i = 0; i < s_Unibill_To_ChocoInapp_Error.Length; i += 2)
            {
                // Dictionary.Add throws if a reason appears twice in the table.
                m_ErrorCode.Add((Unibill.PurchaseFailureReason)s_Unibill_To_ChocoInapp_Error[i], (eChocoInapp_Error)s_Unibill_To_ChocoInapp_Error[i + 1]);
            }

            m_Market = ChocoInapp_MarketFactory.CreateMarket();
        }

        void RegisterAll()
        {
            Unibiller.onBillerReady += this.onBillerReady;
            Unibiller.onPurchaseCompleteEvent += this.onPurchaseCompleteEvent;
            Unibiller.onPurchaseFailed += this.onPurchaseFailed;
            Unibiller.onPurchaseRefunded += this.onPurchaseRefunded;
            Unibiller.onTransactionsRestored += this.onTransactionRestored;
        }

        void UnregisterAll()
        {
            Unibiller.onBillerReady -= this.onBillerReady;
            Unibiller.onPurchaseCompleteEvent -= this.onPurchaseCompleteEvent;
            Unibiller.onPurchaseFailed -= this.onPurchaseFailed;
            Unibiller.onPurchaseRefunded -= this.onPurchaseRefunded;
            Unibiller.onTransactionsRestored -= this.onTransactionRestored;
        }

        /**
		 * 구매 가능 상태 검사하기
		 */
        public void StartInapp()
        {
            if (IsReady())
            {
                m_onReadyForPurchaseCB(eChocoInapp_Billing_State.SUCCESS);
            }
            else
            {
                // Unregistering first keeps a repeated StartInapp from attaching each handler
                // twice. Removing a handler that is not attached does nothing.
                UnregisterAll();
                RegisterAll();

                // With the flag set, transactions that complete during initialisation only update
                // item entries and raise no purchase callback.
                m_bRestoreItems = true;
                Unibiller.Initialise();
            }
        }

        /**
		 * 구매하기
		 * 
		 * parameter - _idItem : 아이템 아이디
		 */
        public void Purchase(string _idItem)
        {
            var item = Unibiller.GetPurchasableItemById(_idItem);
            if (item == null)
            {
                // An unknown id is reported at once with a null item, without contacting the
                // store.
                m_onPurchaseCompletedCB(null, eChocoInapp_Error.CHOCOINAPP_PURCHASE_FAILED);
                return;
            }

            m_bRestoreItems = false;
            Unibiller.initiatePurchase(item);
        }

        /**
		 * 구매 내역 보여주기
		 * #### Google Play Store는 구매 내역이 보이지 않음(Android의 특성)###
		 */
        public void RestorePurchases()
        {
            m_bRestoreItems = true;

            if (IsReady())
            {
                Unibiller.restoreTransactions();
            }
            else
            {
                m_onRestoreCompletedCB(eChocoInapp_Error.CHOCOINAPP_BILLER_NOT_READY);
            }
        }

        public bool IsReady()
        {
            return Unibiller.Initialised;
        }

        private void onBillerReady(UnibillState _state)
        {
            // The list is rebuilt from scratch with no receipts, so every subscription starts
            // unverified. Add throws if two products share an Id.
            m_ItemLists.Clear();
            foreach (var item in Unibiller.AllPurchasableItems)
            {
                chocoInapp_Item tItem = new chocoInapp_Item(item, null);
                m_ItemLists.Add(item.Id, tItem);
            }

            if (m_onReadyForPurchaseCB != null)
            {
                // The Unibill state is passed on by its numeric value.
                m_onReadyForPurchaseCB((eChocoInapp_Billing_State)_state);
            }
        }

        private void onPurchaseCompleteEvent(Unibill.PurchaseEvent purEvent)
        {
            var item = purEvent.PurchasedItem;
            DumpUnibillItems();

            string idItem = item.Id;
            // Replaces the entry with a new item holding the receipt. GetItem below returns that
            // fresh object, and a subscription is unverified again.
            RefreshItem(idItem, item, item.receipt);

            if (!m_bRestoreItems)
            {
                var inappItem = GetItem(idItem);
                if (inappItem.GetInappType() == eChocoInapp_Type.Subscription)
                {
                    // For a subscription, the purchase callback is raised later from
                    // Purchase_onReceiptVerified, carrying the market's verification result.
                    m_Market.Receipt_VerifyInStore(inappItem, this.Purchase_onReceiptVerified);
                }
                else
                {
                    if (m_onPurchaseCompletedCB != null)
                    {
                        m_onPurchaseCompletedCB(GetItem(item.Id), eChocoInapp_Error.CHOCOINAPP_NO_ERROR);
                    }
                }
            }
        }

        private void onPurchaseFailed(Unibill.PurchaseFailedEvent failedEvent)
        {
            DumpUnibillItems();
            if (m_onPurchaseCompletedCB != null)
            {
                // The reason must be one of the eight mapped values; any other value makes the
                // dictionary indexer throw.
                m_onPurchaseCompletedCB(null, m_ErrorCode[failedEvent.Reason]);
            }
        }

        private void onPurchaseRefunded(PurchasableItem _item)
        {
            string idItem = _item.Id;
            // A refunded product is stored again without a receipt.
            RefreshItem(idItem, _item, null);
        }

        private void onTransactionRestored(bool bSuccessful)
        {
            bool bVerify = false;
            if (bSuccessful == true)
            {
                DumpUnibillItems();
                foreach (KeyValuePair<string, chocoInapp_Item> iterPair in m_ItemLists) 
                {
                    var item = iterPair.Value;
                    // Verification starts only for subscriptions that are still unverified.
                    // Non-subscription items count as verified from construction.
                    if (item.GetInappType() == eChocoInapp_Type.Subscription && item.isVerified() == false)
                    {
                        bVerify = true;
                        m_Market.Receipt_VerifyInStore(item, this.Restore_onReceiptVerified);
                    }
                }
            }

            // When any verification was started, the restore callback is raised from
            // Restore_onReceiptVerified instead of here.
            if (bVerify == false)
            {
                foreach (PurchasableItem iter in Unibiller.AllPurchasableItems)
                {
                    var item = m_ItemLists[iter.Id];
                    if (item.GetInappType() == eChocoInapp_Type.Subscription)
                        continue;

                    // Non-subscription items are rebuilt without a receipt, while subscription
                    // entries keep their verification state.
                    RefreshItem(iter.Id, iter, null);
                }

                if (m_onRestoreCompletedCB != null)
                {
                    m_onRestoreCompletedCB(bSuccessful == true ? eChocoInapp_Error.CHOCOINAPP_NO_ERROR : eChocoInapp_Error.CHOCOINAPP_RESTORE_FAILED);
                }
            }
        }

        private void DumpUnibillItems()
        {
        }

        private void Purchase_onReceiptVerified(chocoInapp_Item item, eChocoInapp_Error error)
        {
            if (m_onPurchaseCompletedCB != null)
            {
                m_onPurchaseCompletedCB(item, error);
            }
        }

        /// <summary>
        /// Every verification result lands here. Only the result that leaves no unverified item in
        /// m_ItemLists raises the restore callback, always with NO_ERROR whatever error it
        /// received. Example: with two subscriptions being verified, the first result returns early
        /// and the second reports completion.
        /// </summary>
        private void Restore_onReceiptVerified(chocoInapp_Item item, eChocoInapp_Error error)
        {
            foreach (KeyValuePair<string, chocoInapp_Item> iterPair in m_ItemLists) 
            {
                var vItem = iterPair.Value;
                if (vItem.isVerified() == false)
                {
                    return;
                }
            }

            if (m_onRestoreCompletedCB != null)
            {
                m_onRestoreCompletedCB(eChocoInapp_Error.CHOCOINAPP_NO_ERROR);
            }
        }

        public chocoInapp_Item GetItem(string itemId)
        {
            chocoInapp_Item item;
            // Returns null for an id not in the list, including before onBillerReady has run.
            if (m_ItemLists.TryGetValue(itemId, out item))
            {
                return item;
            }

            return null;
        }

        private void RefreshItem(string itemId, PurchasableItem _item, string receipt)
        {
            chocoInapp_Item item = new chocoInapp_Item(_item, receipt);
            // Inserts a new entry or replaces the old one.
            m_ItemLists[itemId] = item;
        }

        public static chocoInapp GetInstance()
        {
            if (s_Instance == null)
            {
                // Without the Resources asset "unibillInventory.json", no instance is made and
                // null is returned; the next call checks again.
                if (Resources.Load("unibillInventory.json") == null)
                {
                    Debug.LogError("You must define your purchasable inventory within the inventory editor!");
                    return s_Instance;
                }

                // Reuses a component already in the scene before creating a new GameObject.
                // AddComponent runs Awake on the new component.
                s_Instance = FindObjectOfType(typeof(chocoInapp)) as chocoInapp;
                if (s_Instance == null)
                {
                    GameObject container = new GameObject("chocoInapp");
                    DontDestroyOnLoad(container);
                    s_Instance = container.AddComponent<chocoInapp>();
                }
            }

            return s_Instance;
        }

        /// <summary>
        /// The events are static, so callbacks registered here are shared by every instance and
        /// outlive it.
        /// </summary>
        public void RegisterCallback_onReadyForPurchase(Action<eChocoInapp_Billing_State> _callback)
        {
            m_onReadyForPurchaseCB += _callback;
        }
        public void UnregisterCallback_onReadyForPurchase(Action<eChocoInapp_Billing_State> _callback)
        {
            m_onReadyForPurchaseCB -= _callback;
        }

        public void RegisterCallback_onRestoreCompleted(Action<eChocoInapp_Error> _callback)
        {
            m_onRestoreCompletedCB += _callback;
        }
        public void UnregisterCallback_onRestoreCompleted(Action<eChocoInapp_Error> _callback)
        {
            m_onRestoreCompletedCB -= _callback;
        }

        public void RegisterCallback_onPurchaseCompleted(Action<chocoInapp_Item, eChocoInapp_Error> _callback)
        {
            m_onPurchaseCompletedCB += _callback;
        }
        public void UnregisterCallback_onPurchaseCompleted(Action<chocoInapp_Item, eChocoInapp_Error> _callback)
        {
            m_onPurchaseCompletedCB -= _callback;
        }
    }
}
