/*
 * Keeps one persistent MonoBehaviour that runs in-app purchases and restores through the
 * chocoInapp singleton and covers them with popups. Purchase and Restore both go through
 * InitOperation, which registers the store callbacks on first use, records the item and the
 * caller's callback, and starts the ShowPopupWait coroutine. If the biller is not ready, the
 * request is parked in m_PendingOperation and replayed from Inapp_OnReadyToPurchase. Store
 * callbacks only record the outcome through ShowPopupEnd; the waiting coroutine polls
 * m_bOperationFinished each frame, closes the wait popup and runs coShowPopupEnd for the result
 * popup. OperationFinished ends these paths by clearing the busy flag and invoking the caller's
 * callback, and after 60 seconds without an outcome a failure popup is shown instead.
 */
using UnityEngine;
using System.Collections;

namespace Dalberix
{

public class chocoInapp_Manager : MonoBehaviour
{
    // ---------------------------------------------------------
    // ---------------------------------------------------------
	private static chocoInapp_Manager s_Instance = null;
	/// <summary>
	/// Returns the manager already in the scene if there is one, else creates a GameObject carrying
	/// a new one; the result is cached, so later calls do no search.
	/// </summary>
	public static chocoInapp_Manager GetInstance()
	{
		if(s_Instance==null)
		{
			s_Instance = FindObjectOfType(typeof(chocoInapp_Manager)) as chocoInapp_Manager;
    		if(s_Instance==null){
				s_Instance = new GameObject("chocoInapp_Manager").AddComponent<chocoInapp_Manager>();
    		}			
		}
		return s_Instance;
	}
    // ---------------------------------------------------------
    // ---------------------------------------------------------
	void Awake() {
    	// Keeps the manager, and the store callbacks it registered, alive across scene loads.
    	DontDestroyOnLoad(gameObject);
	}
    // ---------------------------------------------------------   
    // ---------------------------------------------------------
    private void Register()
    {
        // The flag lets InitOperation register the three store callbacks only once per manager.
        m_bRegistered = true;

        chocoInapp.GetInstance().RegisterCallback_onReadyForPurchase(Inapp_OnReadyToPurchase);

        chocoInapp.GetInstance().RegisterCallback_onPurchaseCompleted(Inapp_OnPurchaseFinished);

        chocoInapp.GetInstance().RegisterCallback_onRestoreCompleted(Inapp_OnRestoreFinished);

    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    void OnDestroy()
    {
        m_bRegistered = false;

        // Removes the same three delegates so chocoInapp no longer calls into a destroyed
        // component.
        chocoInapp.GetInstance().UnregisterCallback_onReadyForPurchase(Inapp_OnReadyToPurchase);

        chocoInapp.GetInstance().UnregisterCallback_onPurchaseCompleted(Inapp_OnPurchaseFinished);
        
        chocoInapp.GetInstance().UnregisterCallback_onRestoreCompleted(Inapp_OnRestoreFinished);

    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    void OnApplicationPause(bool bPause)
    {
        // Runs on both pause and resume, so the 60-second wait count in ShowPopupWait restarts
        // from zero after the app comes back.
        m_Timer = 0.0f;
    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    public bool isBusy()
    {
        // True from LaunchWait until OperationFinished or Reset.
        return m_bBusy;
    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    public bool isReady()
    {
        // Does not consult chocoInapp; it returns true in every state.
        return true;
    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    public chocoInapp_Item GetItem(string itemName)
    {
        return chocoInapp.GetInstance().GetItem(itemName);
    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    public bool isAskedToBuy()
    {
        return m_bAskedToBuy;
    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    eChocoInapp_Error CheckPurchase(string itemName)
    {
        // Judges an operation by the item's count after the store reports: a count above 0 gives
        // NO_ERROR, 0 or less gives PURCHASE_FAILED, and an item unknown to chocoInapp gives
        // NOTHING_TO_RESTORE.
        chocoInapp_Item item = chocoInapp.GetInstance().GetItem(itemName);
        if(item!=null)
        {
            if(item.GetCount()>0)
            {
               return eChocoInapp_Error.CHOCOINAPP_NO_ERROR;
            }

            return eChocoInapp_Error.CHOCOINAPP_PURCHASE_FAILED;
        }

        return eChocoInapp_Error.CHOCOINAPP_NOTHING_TO_RESTORE;
    }

    // ---------------------------------------------------------
    enum ePENDING_OPERATION
    {
        NONE = 0
        , PURCHASE
        , RESTORE
    }

    // ---------------------------------------------------------
    // ---------------------------------------------------------
    public void Reset()
    {
        m_PendingOperation = ePENDING_OPERATION.NONE;

        // Stop all coroutines
        m_PendingOperation = ePENDING_OPERATION.NONE;
        // Ends ShowPopupWait and coShowPopupEnd, so the dropped operation never reaches its
        // caller's callback.
        StopAllCoroutines();
        if(m_bWaiting && chocoPopupManager.GetInstance()!=null)
        {
            chocoPopupManager.GetInstance().ForceClose(false);
        }
        m_bWaiting = false;
        m_bBusy = false;
        m_Timer = 0.0f;

        m_OperationFinishedCB = null;
        m_PurchasingItem = null;

        // Leaves the manager idle with no outcome pending; InitOperation clears this again for the
        // next operation.
        m_bOperationFinished = true;
        m_PopupSuccessKey = null;
        m_Error = eChocoInapp_Error.CHOCOINAPP_NO_ERROR;
    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    void InitOperation(string itemName,System.Action<bool> onFinished)
    {
        if(!m_bRegistered)
        {
            Register();
        }        
        
        // Must be false before LaunchWait, which returns at once when an outcome is already
        // recorded.
        m_bOperationFinished = false;
        m_PurchasingItem = itemName;
        m_OperationFinishedCB = onFinished;
        m_PopupSuccessKey = null;
        m_Error = eChocoInapp_Error.CHOCOINAPP_NO_ERROR;

        LaunchWait();
    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    public void Purchase(System.Action<bool> purchaseFinished,string itemName)
    {
        InitOperation(itemName,purchaseFinished);

        if (chocoInapp.GetInstance().IsReady())
        {
            chocoInapp.GetInstance().Purchase(itemName);
        }
        else
        {
            // The request is parked and StartInapp is called; Inapp_OnReadyToPurchase later calls
            // Purchase again with the same item and callback, which reruns InitOperation while the
            // wait popup is still up.
            m_PendingOperation = ePENDING_OPERATION.PURCHASE;

            chocoInapp.GetInstance().StartInapp();
        }
    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    public void Restore(System.Action<bool> restoreFinished,string itemName = null)
    {
        // itemName may be null: the restore result is then reported as the store gives it, with no
        // check of a single item.
        InitOperation(itemName,restoreFinished);

        if (chocoInapp.GetInstance().IsReady())
        {
            chocoInapp.GetInstance().RestorePurchases();
        }
        else
        {
            m_PendingOperation = ePENDING_OPERATION.RESTORE;

            chocoInapp.GetInstance().StartInapp();
        }
    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
	void Inapp_OnReadyToPurchase(eChocoInapp_Billing_State state)
    {
        // A parked operation is replayed once the biller reports READY; any other state finishes
        // it with BILLER_NOT_READY, which coShowPopupEnd turns into the store-failed popup.
        if(m_PendingOperation != ePENDING_OPERATION.NONE)
        {
            if (state != eChocoInapp_Billing_State.READY)
            {
                ShowPopupEnd(string.Empty, eChocoInapp_Error.CHOCOINAPP_BILLER_NOT_READY);
            }
          
            else
            {
                switch(m_PendingOperation)
                {
                case ePENDING_OPERATION.PURCHASE:
                    Purchase(m_OperationFinishedCB,m_PurchasingItem);
                    break;

                case ePENDING_OPERATION.RESTORE:
                    Restore(m_OperationFinishedCB,m_PurchasingItem);
                    break;
                }

                m_PendingOperation = ePENDING_OPERATION.NONE;
            }
        }
        else
        {
            // With nothing parked, clearing m_bWaiting makes a running ShowPopupWait leave its
            // loop on the next frame.
            m_bWaiting = false;
        }
    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
	void Inapp_OnPurchaseFinished(chocoInapp_Item item, eChocoInapp_Error _error)
    {
        // A store success is not taken as is: the count of m_PurchasingItem is checked, so a
        // NO_ERROR report with a count of 0 becomes PURCHASE_FAILED; the item argument is not
        // used.
        if(_error == eChocoInapp_Error.CHOCOINAPP_NO_ERROR)
        {
            _error = CheckPurchase(m_PurchasingItem);
        }

        string key = "INAPP_MSG_SUCCES_BUY";
        ShowPopupEnd(key,_error);
    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
	void Inapp_OnRestoreFinished(eChocoInapp_Error _error)
    {
        if ((_error == eChocoInapp_Error.CHOCOINAPP_NO_ERROR) || (_error == eChocoInapp_Error.CHOCOINAPP_NOTHING_TO_RESTORE))
        {
            if(m_PurchasingItem != null)
            {
                _error = CheckPurchase(m_PurchasingItem);
                // Example: restoring item "x" ends with NOTHING_TO_RESTORE while "x" has count 0;
                // CheckPurchase gives PURCHASE_FAILED, so a purchase of "x" starts with the same
                // callback and no restore outcome is recorded.
                if(_error == eChocoInapp_Error.CHOCOINAPP_PURCHASE_FAILED)
                {
                    Purchase(m_OperationFinishedCB,m_PurchasingItem);
                    return;
                }
            }
        }

        string key = "INAPP_MSG_SUCCES_RESTORE";
        ShowPopupEnd(key,_error);
    }
    
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    void ShowPopupEnd(string popupSuccessKey, eChocoInapp_Error error)
    {
        // Only records the outcome; ShowPopupWait notices m_bOperationFinished on its next frame
        // and hands the key and error to coShowPopupEnd.
        m_bWaiting = false;
        m_bOperationFinished = true;
        m_PopupSuccessKey = popupSuccessKey;
        m_Error = error;
        m_bAskedToBuy = false ; 
    }
    
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    IEnumerator coShowPopupEnd(string popupSuccessKey, eChocoInapp_Error error)
    {
        // Lets a popup that is still open close by itself, then forces a close and waits for that
        // too.
        while(chocoPopupManager.GetInstance().IsOpen())
        {
            yield return null;
        }

        chocoPopupManager.GetInstance().ForceClose();
        while(chocoPopupManager.GetInstance().IsOpen())
        {
            yield return null;
        }

        // BILLER_NOT_READY shows the store-failed text whatever the key; otherwise a non-null key
        // with NO_ERROR shows the text for that key.
        if (error == eChocoInapp_Error.CHOCOINAPP_BILLER_NOT_READY)
        {
            chocoI18N_String text = new chocoI18N_String(chocoI18N.GetCommonPrefix(),"INAPP_MSG_STORE_FAILED");
            chocoPopupManager.GetInstance().ShowPopup(eCHOCO_POPUP.POPUP_OK, text, onPopupPurchaseClosed, null,null,null);
        }
        else if(popupSuccessKey!=null && error == eChocoInapp_Error.CHOCOINAPP_NO_ERROR)
        {
            chocoI18N_String text = new chocoI18N_String(chocoI18N.GetCommonPrefix(),popupSuccessKey);            
            chocoPopupManager.GetInstance().ShowPopup(eCHOCO_POPUP.POPUP_OK, text, onPopupPurchaseClosed, null, null,null);
        }
        else
        {
            // A null key or a failed operation shows no popup and finishes at once. Callbacks are always given false,
            // even when the purchase succeeded.
            OperationFinished(false);
        }
    }
    
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    bool onPopupPurchaseClosed(eCHOCO_POPUP_BUTTON _button)
    {
        // Closing the result popup is what ends the operation and reaches the caller's callback.
        OperationFinished(false);

        return true;
    }

    // ---------------------------------------------------------
    // ---------------------------------------------------------
    bool onPopupPurchaseBuyClosed(eCHOCO_POPUP_BUTTON _button)
    {
        // Records whether YES was pressed; isAskedToBuy reports it until the next ShowPopupEnd
        // clears it.
        m_bAskedToBuy = (_button == eCHOCO_POPUP_BUTTON.YES ) ? true :false;
        OperationFinished(false);

        return true;
    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    void LaunchWait()
    {
        // An outcome already recorded leaves nothing to wait for.
        if(m_bOperationFinished)
        {
            return;
        }

        m_bBusy = true;
        // Each call restarts the 60-second count, including the replay from
        // Inapp_OnReadyToPurchase.
        m_Timer = 0.0f;

        // If the wait coroutine is already running, only the timer reset is needed and a second
        // one is not started.
        if(m_bWaiting)
        {
            return;
        }

        m_bWaiting = true;
        StartCoroutine(ShowPopupWait());
    }
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    IEnumerator ShowPopupWait()
    {
        // Covers an outcome recorded before the coroutine's first step.
        if(!m_bWaiting || m_bOperationFinished)
        {
            yield break;
        }

        // Close current
        if(chocoPopupManager.GetInstance()!=null)
        {
            // The wait popup replaces whatever popup is open; each step waits frames until the
            // popup manager reports the change.
            chocoPopupManager.GetInstance().ForceClose(false);
            while(chocoPopupManager.GetInstance().IsOpen())
            {
                yield return null;
            }

            // Open the new
            chocoPopupManager.GetInstance().ShowPopup(eCHOCO_POPUP.POPUP_WAIT, null, null, null, null, null);
            while(!chocoPopupManager.GetInstance().IsOpen())
            {
                yield return null;
            }
            // Wait a little bit before open wait
            yield return new WaitForSeconds(1.0f);
        }

        // Example: at 60 frames per second m_Timer grows by about 0.0167 per frame, so the loop
        // gives up after about 3600 frames, on top of the 1-second delay above.
        float timeOut = 60.0f;
        while(m_bWaiting)
        {
            if(m_bOperationFinished)
            {
                m_bWaiting = false;
                break;
            }

            m_Timer += Time.deltaTime;
            if(m_Timer > timeOut)
            {
                break;
            }

            yield return null;
        }

        if(chocoPopupManager.GetInstance()!=null)
        {
            chocoPopupManager.GetInstance().ForceClose(false);
            while(chocoPopupManager.GetInstance().IsOpen())
            {
                yield return null;
            }

            // Finished !
            if(m_bWaiting)
            {
                // Abort because of timeout
                string textKey = "INAPP_MSG_STORE_FAILED";
                // m_bWaiting still true means the loop ended on the timeout rather than on an
                // outcome; onPopupFail ends the operation when this popup closes.
                chocoPopupManager.GetInstance().ShowPopup(eCHOCO_POPUP.POPUP_OK, new chocoI18N_String(chocoI18N.kCommonPrefix,textKey,-1.0f), onPopupFail, null, null, null);
            }
            else
            {
                // With no recorded key, no result popup is started from here.
                if(m_PopupSuccessKey != null)
                {
                    StartCoroutine(coShowPopupEnd(m_PopupSuccessKey,m_Error));
                }
            }
        }
        else
        {
            OperationFinished(false);
        }

        m_bWaiting = false;

    }
    
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    bool onPopupFail(eCHOCO_POPUP_BUTTON _button)
    {
        OperationFinished(false);

        // Close popup
        return true;
    }
    
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    void OperationFinished(bool bSuccess)
    {
        // The popup is force-closed before m_bBusy is cleared and the callback runs; the callback
        // is kept afterwards until Reset or the next InitOperation replaces it.
        chocoPopupManager.GetInstance().ForceClose(true);
        m_bBusy = false;
        if(m_OperationFinishedCB != null)
        {
            m_OperationFinishedCB(bSuccess);
        }
    }

#region Class Members
    // ---------------------------------------------------------
    // ---------------------------------------------------------
    System.Action<bool> m_OperationFinishedCB;//callback to call when the operation finished
    /// <summary>
    /// True while ShowPopupWait is waiting; cleared by ShowPopupEnd, Inapp_OnReadyToPurchase, the
    /// loop itself and the end of the coroutine.
    /// </summary>
    bool m_bWaiting = false;
    /// <summary>
    /// Hand-off between the store callbacks, which set it through ShowPopupEnd, and ShowPopupWait,
    /// which polls it.
    /// </summary>
    bool m_bOperationFinished = false;
    bool m_bBusy = false;//true when "busy"
    /// <summary>
    /// Seconds spent in the wait loop, compared against 60; reset by LaunchWait, OnApplicationPause
    /// and Reset.
    /// </summary>
    float m_Timer = 0.0f;
    bool m_bRegistered = false;
    bool m_bAskedToBuy = false ; 
    /// <summary>
    /// Operation to replay when the biller reports it is ready.
    /// </summary>
    ePENDING_OPERATION m_PendingOperation = ePENDING_OPERATION.NONE;
    /// <summary>
    /// Item of the current operation; null for a restore of everything.
    /// </summary>
    string m_PurchasingItem = null;
    /// <summary>
    /// Outcome handed from ShowPopupEnd through ShowPopupWait to coShowPopupEnd, together with
    /// m_PopupSuccessKey.
    /// </summary>
    eChocoInapp_Error m_Error = eChocoInapp_Error.CHOCOINAPP_NO_ERROR;
    string m_PopupSuccessKey = null;
#endregion
}
}
