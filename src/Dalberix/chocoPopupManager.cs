/*
 * Queues popup requests and shows them one at a time, each with a fade-and-scale animation over a
 * dimmed background. ShowPopup adds requests to a queue; the coShowPopup coroutine takes the next
 * request whenever the state machine is in fsmWAIT and sets it as m_CurrentPopup. The FSM
 * coroutine then runs the state coroutines in turn: fsmWAIT, fsmPOPUP_SHOW, fsmPOPUP_UPDATE,
 * fsmPOPUP_HIDE, and back to fsmWAIT. The popup's callback receives the pressed button, or NONE
 * when ForceClose ended it. m_bIdle and the queue together tell IsOpen whether any popup is
 * showing or pending.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dalberix
{
    /**
     * @brief 팝업매니저 
     * 
     */
    public class chocoPopupManager : MonoBehaviour
    {
        /// <summary>
        /// Each state name must match a coroutine method name exactly, because FSM starts the
        /// method by passing m_State.ToString() to StartCoroutine.
        /// </summary>
        public enum eSTATE
        {
            fsmWAIT,
            fsmPOPUP_SHOW,
            fsmPOPUP_UPDATE,
            fsmPOPUP_HIDE,
            fsmExit
        }
        /// <summary>
        /// Length of the appear animation in seconds; at 60 fps it lasts about 30 frames.
        /// </summary>
        private const float kPOPUP_DURATION_SHOW = 0.5f; // [sec]
        private const float kPOPUP_DURATION_HIDE = 0.5f; // [sec]

        /// <summary>
        /// Child object names, indexed by the integer value of eCHOCO_POPUP, so their order must
        /// match that enum's order.
        /// </summary>
        private static readonly string[] s_PopupName = new string[] {
            "popup_ok",                             // eCHOCO_POPUP.POPUP_OK
            "popup_yes_no",                         // eCHOCO_POPUP.POPUP_YES_NO
            "popup_yes_no_cancel",                  // eCHOCO_POPUP.POPUP_YES_NO_CANCEL
            "popup_wait",                           // eCHOCO_POPUP.POPUP_WAIT (채널서버에 접속 실패시 연결을 계속 시도하기 때문에 어차피 강제로 닫아줌) 
            "popup_chocopub_msg",                   // eCHOCO_POPUP.POPUP_CHOCOPUB_MSG (기본 팝업이 없고 서버에서 데이터를 굳이 저장안할듯)         
        };

        private static chocoPopupManager s_Instance = null;
        public static chocoPopupManager GetInstance()
        {
            if (s_Instance == null)
            {
                // The scene lookup result is cached; the method returns null while no
                // chocoPopupManager exists in the scene.
                s_Instance = GameObject.FindObjectOfType(typeof(chocoPopupManager)) as chocoPopupManager;
            }
            return s_Instance;
        }

        private Camera m_Camera = null;
        private chocoPopup m_CurrentPopup = null;
        /// <summary>
        /// Stays NONE when a popup is force-closed, so the callback then receives NONE.
        /// </summary>
        private eCHOCO_POPUP_BUTTON m_PressedButton = eCHOCO_POPUP_BUTTON.NONE;
        private Func<eCHOCO_POPUP_BUTTON, bool> m_PopupCallback = null;
        /// <summary>
        /// Slots stay null for popups whose child object Awake could not find.
        /// </summary>
        private chocoPopup[] m_Popup = new chocoPopup[s_PopupName.Length];
        private Queue<CPopupInfo> m_PendingPopupList = new Queue<CPopupInfo>();

        private GameObject m_goBG = null;
        private Material m_BGMaterial = null;
        /// <summary>
        /// The material's authored alpha, used as the peak background opacity for both tweens.
        /// </summary>
        private float m_BGAlpha = 0f;

        /// <summary>
        /// Set by ForceClose and read by fsmPOPUP_UPDATE; fsmWAIT and fsmPOPUP_HIDE clear it so it
        /// cannot carry over to a later popup.
        /// </summary>
        private bool m_bForceClose = false;
        /// <summary>
        /// Stays false until coShowPopup has seen an empty queue for more than ten frames.
        /// </summary>
        private bool m_bIdle = true;

        private AudioSource m_AudioSource = null;

        private eSTATE m_State = eSTATE.fsmWAIT;

        #region Callbacks

        private bool OnPopupOKCB(eCHOCO_POPUP_BUTTON button)
        {
            return true;
        }

        #endregion // Callbacks

        private void OnLanguageChanged(eCHOCO_LANGUAGE lang)
        {
            // Only the visible popup is redrawn; queued popups get their text when Setup runs at
            // dequeue time.
            if (m_CurrentPopup != null)
            {
                m_CurrentPopup.Redraw();
            }
        }

        #region Unity2D methods

        void Awake()
        {
            m_Camera = chocoUtils.FindInChildren(this.gameObject, "chocoPopupCamera").GetComponent<Camera>();
            m_AudioSource = this.GetComponent<AudioSource>();
            m_goBG = chocoUtils.FindInChildren(this.gameObject, "bg_filtre");
            m_BGMaterial = m_goBG.GetComponent<MeshRenderer>().material;
            // Read before any tween changes "_Alpha", so later fades scale from the original
            // value.
            m_BGAlpha = m_BGMaterial.GetFloat("_Alpha");
            // Stays hidden until fsmPOPUP_SHOW activates it.
            m_goBG.SetActive(false);
            for (int i = 0; i < s_PopupName.Length; ++i)
            {
                var go = chocoUtils.FindInChildren(this.gameObject, s_PopupName[i], true);
                if (!go)
                {
                    continue;
                }
                m_Popup[i] = go.GetComponent<chocoPopup>();
                m_Popup[i].Popup_Init();
            }
        }

        void Start()
        {
            chocoI18N.RegisterToLanguageChangedEvent(OnLanguageChanged);

            // Both coroutines run for the object's lifetime: one drives the states and the other
            // feeds it from the queue.
            StartCoroutine(FSM(eSTATE.fsmWAIT));
            StartCoroutine(coShowPopup());
        }

        #endregion // Unity2D methods

        public void PlayClick()
        {
            if (m_AudioSource == null)
            {
                return;
            }
            // Stopping first restarts a clip that is already playing, and the random pitch makes
            // repeated clicks sound slightly different.
            m_AudioSource.Stop();
            m_AudioSource.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
            m_AudioSource.Play();
        }
        
        public bool IsOpen()
        {
            // - 팝업 상태 처리
            if (m_PendingPopupList.Count > 0)
            {
                // A pending request counts as open even before coShowPopup has dequeued it.
                return true;
            }
            return !m_bIdle;
        }

        /**
         * @brief 팝업을 강제로 닫는다.
         * @param bAll - true : 전체 강제종료, false : 대기팝업이 있으면 다음팝업, 없으면 강제종료
         * 
         */
        public void ForceClose(bool bAll = false)
        {   
            // Ends only the popup now in fsmPOPUP_UPDATE, which still plays its hide animation and
            // runs its callback.
            m_bForceClose = true;
            if (bAll)
            {
                // With the queue cleared, fsmPOPUP_HIDE returns to fsmWAIT and no further popup is
                // shown.
                m_PendingPopupList.Clear();
            }
        }

        /**
         * @brief 팝업을 대기열에 추가하여 표시한다.
         * @param popup - 오픈할 팝업 종류 
         * @param strMessage - 팝업의 메세지
         * @param popupCallback - 팝업 종료 후 호출될 콜백함수
         * @param strYesOK - eCHOCO_POPUP.POPUP_OK or eCHOCO_POPUP.POPUP_YES_NO or eCHOCO_POPUP.POPUP_YES_NO_CANCEL (Yes/OK 버튼에 표시될 텍스트)
         * @param strNo - eCHOCO_POPUP.POPUP_YES_NO or eCHOCO_POPUP.POPUP_YES_NO_CANCEL (No 버튼에 표시될 텍스트)
         * @param strCancel - eCHOCO_POPUP.POPUP_YES_NO_CANCEL (Cancel 버튼에 표시될 텍스트)
         */
        public void ShowPopup(eCHOCO_POPUP popup, chocoI18N_String strMessage, Func<eCHOCO_POPUP_BUTTON, bool> popupCallback
                            , chocoI18N_String strYesOK = null, chocoI18N_String strNo = null, chocoI18N_String strCancel = null)
        {
            // Marks the manager busy at once, so IsOpen stays true after the request is dequeued
            // and the queue is empty again.
            m_bIdle = false;

            CPopupInfo info = new CPopupInfo();
            info.popup = popup;
            info.strMessage = strMessage;
            info.popupCallback = popupCallback;
            info.strYesOK = strYesOK;
            info.strNo = strNo;
            info.strCancel = strCancel;

            m_PendingPopupList.Enqueue(info);
        }

        #region private

        IEnumerator coShowPopup()
        {
            int idleTime = 0;
            m_bIdle = true;

            // - 팝업의 대기열 관리
            while (true)
            {
                // Dequeues only between popups, so a request added while a popup is visible waits
                // its turn.
                while (m_State != eSTATE.fsmWAIT)
                {
                    yield return null;
                }

                if (m_PendingPopupList.Count > 0)
                {
                    m_bIdle = false;
                    idleTime = 0;
                    CPopupInfo popupInfo = m_PendingPopupList.Dequeue();
                    m_PopupCallback = popupInfo.popupCallback;
                    // The enum value selects the popup object directly, so the requested type's
                    // slot must have been found in Awake.
                    m_CurrentPopup = m_Popup[(int)popupInfo.popup];
                    m_CurrentPopup.Setup(popupInfo.strMessage, popupInfo.strYesOK, popupInfo.strNo, popupInfo.strCancel);
                }
                else
                {
                    // Eleven empty frames in a row are needed: ten frames raise idleTime from 0 to
                    // 10, and the eleventh sets m_bIdle.
                    if (idleTime < 10)
                    {
                        ++idleTime;
                    }
                    else
                    {
                        m_bIdle = true;
                    }

                }

                yield return null;
            }
        }

        IEnumerator FSM(eSTATE state)
        {
            m_State = state;
            while (state != eSTATE.fsmExit)
            {
                // Each state coroutine sets m_State to its successor before it ends, and the next
                // pass of this loop starts that successor.
                yield return StartCoroutine(m_State.ToString(), m_State);
            }
        }

        IEnumerator fsmWAIT(eSTATE state)
        {
            while (true)
            {
                // Waits until coShowPopup assigns a popup.
                if (m_CurrentPopup != null)
                {
                    break;
                }
                yield return null;
            }

            // Clears any ForceClose call made while no popup was showing.
            m_bForceClose = false;
            m_State = eSTATE.fsmPOPUP_SHOW;
        }

        IEnumerator fsmPOPUP_SHOW(eSTATE state)
        {
            // - 준비
            m_goBG.SetActive(true);
            m_CurrentPopup.gameObject.SetActive(true);
            m_CurrentPopup.Popup_Open();
            Transform trPopup = m_CurrentPopup.transform;

            // - 팝업이 나타나는 효과
            float t = 0f;   // time
            float b = 0f;   // begin
            float c = 1f;   // change
            float d = kPOPUP_DURATION_SHOW; // duration

            // Clamping t to d makes the loop end exactly at the final tween value instead of
            // overshooting.
            while (t != d)
            {
                t += Time.deltaTime;
                if (t > d)
                {
                    t = d;
                }

                var alpha = chocoTween.SineEaseOut(t, b, c, d);
                // For example, with a stored "_Alpha" of 0.6, the background reaches 0.6 when the
                // tween returns 1.
                m_BGMaterial.SetFloat("_Alpha", alpha * m_BGAlpha);


                var scale = chocoTween.BounceEaseOut(t, b, c, d);
                trPopup.localScale = scale * Vector3.one;

                yield return null;
            }
            m_State = eSTATE.fsmPOPUP_UPDATE;
        }

        IEnumerator fsmPOPUP_UPDATE(eSTATE state)
        {
            // - 팝업 업데이트
            m_PressedButton = eCHOCO_POPUP_BUTTON.NONE;
            // Loops until a touch hits a button collider or ForceClose sets the flag.
            while (m_PressedButton == eCHOCO_POPUP_BUTTON.NONE)
            {
                if (m_bForceClose)
                {
                    break;
                }
                if (chocoInput.GetMouseButtonDown(0))
                {
                    RaycastHit hit;
                    if (chocoInput.Raycast(m_Camera, out hit, 1000.0f))
                    {
                        // PopupOnTouched may return NONE for a hit on a non-button collider, and
                        // the loop continues.
                        m_PressedButton = m_CurrentPopup.PopupOnTouched(hit.collider);
                    }
                }

                // Runs every frame, whether or not a touch hit anything.
                m_CurrentPopup.Popup_Update();
                yield return null;
            }
            m_State = eSTATE.fsmPOPUP_HIDE;
        }


        IEnumerator fsmPOPUP_HIDE(eSTATE state)
        {
            // - 준비
            Transform trPopup = m_CurrentPopup.transform;

            // - 팝업이 사라지는 효과
            float t = 0f;   // time
            // Begins at 1 and changes by -1, so alpha and scale both go from full to zero.
            float b = 1f;   // begin
            float c = -1f;  // change
            float d = kPOPUP_DURATION_HIDE; // duration

            while (t != d)
            {
                t += Time.deltaTime;
                if (t > d)
                {
                    t = d;
                }

                var alpha = chocoTween.SineEaseIn(t, b, c, d);
                m_BGMaterial.SetFloat("_Alpha", alpha * m_BGAlpha);

                var scale = chocoTween.ExpoEaseOut(t, b, c, d);
                trPopup.localScale = scale * Vector3.one;

                yield return null;
            }

            // Set before the callback runs, so a ShowPopup call inside the callback is queued and
            // shown once this coroutine finishes.
            m_State = eSTATE.fsmWAIT;
            if (m_PopupCallback != null)
            {
                // The callback's bool result is not used.
                m_PopupCallback(m_PressedButton);
            }

            m_CurrentPopup.Popup_Close();
            m_CurrentPopup.gameObject.SetActive(false);
            m_goBG.SetActive(false);
            m_bForceClose = false;
            // Clearing the current popup keeps fsmWAIT waiting until coShowPopup assigns the next
            // one.
            m_CurrentPopup = null;
        }

        /// <summary>
        /// Holds the ShowPopup arguments until the popup is dequeued and set up.
        /// </summary>
        class CPopupInfo
        {
            public eCHOCO_POPUP popup;
            public chocoI18N_String strMessage;
            public Func<eCHOCO_POPUP_BUTTON, bool> popupCallback;
            public chocoI18N_String strYesOK;
            public chocoI18N_String strNo;
            public chocoI18N_String strCancel;
        }
        #endregion // private
    }
}
