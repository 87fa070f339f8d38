/*
 * Shows an email sign-up field near the bottom of the screen and drives it through a state machine
 * run from OnGUI. A tap on the field goes through the child-security gate; if allowed, the field
 * moves up, input is locked under "chocoemail" and a touchscreen email keyboard opens. When the
 * keyboard closes or Enter is pressed the text is checked against a pattern: a match is posted to
 * the mailing list and the module waits on the static result flags, a mismatch shows an error
 * popup. Dismissing the success popup stores the "emailentered" preference, after which OnGUI
 * draws nothing. Every state change goes through SetNextState so exit and entry work always runs.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

namespace Dalberix
{
    public class enteremailmodule : MonoBehaviour
    {

        // I18N =================================================
        private static string kChocoI18N_Prefix = "chocoEnterEmail";
        /// <summary>
        /// Path prefix for this module's own dictionary, registered under kChocoI18N_Prefix in
        /// Awake; every lookup in this class goes through that prefix.
        /// </summary>
        private static string kChocoI18N_PathPrefix = "chocoEnterEmail/text/email_";


        public Texture2D emailBackground;
        public Texture2D emailbehindBackground;
        public Texture2D emailpopupbg;
        public Texture2D emailblack;

        private Rect bgRect;
        private Rect bgRect2;
        private Rect behindRect;
        private Rect behindRect2;
        private Rect bgpopupRect;
        private Rect blackoutRect;
        private Rect titleRect;
        private Rect textRect;
        /// <summary>
        /// Texture-to-screen scale, (Screen.width + Screen.height) / (6 × background width);
        /// 1920×1080 with a 500-pixel-wide background gives 3000 / 3000 = 1.0.
        /// </summary>
        private float scaler;
        /// <summary>
        /// Top position used while waiting, near the screen bottom; the gate and entry states use
        /// yPosEnterEmail, 20 pixels from the top.
        /// </summary>
        private float yPosInit;

        /// <summary>
        /// Static, so shared by every instance; it goes false only when the success popup is
        /// dismissed.
        /// </summary>
        public static bool displayemailfield = true;

        public static AudioSource audioSource;
        public static AudioClip soundbutton;
        public static AudioClip soundreturn;
        /// <summary>
        /// Result flags read by SEND_EMAIL after its 0.2-second delay; ENTER_EMAIL clears both
        /// before sending, and within this class only the invalid-address path sets ErrorDisplay
        /// while GoodDisplay is only cleared.
        /// </summary>
        public static bool ErrorDisplay;
        public static bool GoodDisplay;
        /// <summary>
        /// Popup dismissal guard: 0 means wait until the mouse button is up, 1 means the next
        /// button release closes the popup, so a press already held when the popup appears cannot
        /// close it.
        /// </summary>
        private long keydowns;
        /// <summary>
        /// Text shown in the field; holds the localized EMAIL_FIELD prompt until the user types,
        /// and is reset to it on language change and after the error popup.
        /// </summary>
        private string inputemail;

        private Font font;

        /// <summary>
        /// Key this module passes to every chocoLockInput.Lock and Unlock call.
        /// </summary>
        private const string s_LockKey = "chocoemail";

        /// <summary>
        /// Seconds accumulated from Time.deltaTime by the timed states; the state leading into each
        /// one resets it to zero.
        /// </summary>
        private float focusDelay;
        private bool bShowBG;
        private float yPosEnterEmail;
        /// <summary>
        /// Set once the keyboard has been seen open in ENTER_EMAIL, so its later closing counts as
        /// a submit.
        /// </summary>
        private bool keyboardwasout;

        /// <summary>
        /// Keyboard created in SET_FOCUS, deactivated and cleared when ENTER_EMAIL ends.
        /// </summary>
        private TouchScreenKeyboard m_OpenKB;

        private eSTATE m_State = eSTATE.NONE;
        private enum eSTATE
        {
            NONE,
            WAITING,
            SHOW_CHILD_SECURITY,
            WAIT_CHILD_SECURITY,
            VALIDATE_CHILD_SECURITY,
            SET_FOCUS,
            SEND_EMAIL,
            ENTER_EMAIL,
            DISPLAY_ERROR,
            DISPLAY_SUCCESS
        }
		
		/// <summary>
		/// Gives GUI focus to an empty 1×1 label drawn off screen at (-100, -100), so no text field
		/// keeps keyboard focus.
		/// </summary>
		void LoseFocus()
		{
			GUI.SetNextControlName("__loseFocusGUI");
			GUI.Label(new Rect (-100, -100, 1, 1), string.Empty);
			GUI.FocusControl("__loseFocusGUI");
		}
		
        void OnGUI()
        {
            if (chocoPlugins.Instance().shouldHideGUI())
                return;

            // The preference exists once the success popup has been dismissed, keeping the module
            // hidden in every later run.
            if (PlayerPrefs.HasKey("emailentered"))
                return;

            if (displayemailfield)
            {

                DoState();

            }
        }

        void Awake()
        {
            // Subscribing here lets the field's prompt follow the current language; a repeated
            // registration reuses the existing dictionary.
            chocoI18N.RegisterDictionary(kChocoI18N_Prefix, kChocoI18N_PathPrefix, eCHOCO_LANGUAGE.EN);
            chocoI18N.RegisterToLanguageChangedEvent(OnLanguageChanged);

            chocoLockInput.Unlock(s_LockKey);
            displayemailfield = true;
            audioSource = gameObject.AddComponent<AudioSource>();
            soundbutton = chocoUtils.LoadResource<AudioClip>("chocoEnterEmail/audio/email_clic_sfx");
            soundreturn = chocoUtils.LoadResource<AudioClip>("chocoEnterEmail/audio/email_retour_sfx");
            font = chocoUtils.LoadResource<Font>("chocoEnterEmail/font/ArialBold");
            // Reads emailBackground.width, so the background texture must be assigned before Awake
            // runs.
            scaler = (Screen.width + Screen.height) / (6.0f * emailBackground.width);
            // With height 1080, scaler 1.0, a background 100 high and a behind texture 40 high:
            // 1080 − 20 − 90 − 50 = 920.
            yPosInit = Screen.height - 20 - emailBackground.height * 0.6f * scaler * 1.5f - emailbehindBackground.height * scaler * 1.25f;

            keyboardwasout = false;

            yPosEnterEmail = 20.0f;

            MakeRect(yPosInit);


            // The popup is 1.6× the popup texture's width and 1.5× its height times scaler,
            // centred horizontally 80 pixels from the top; title and body sit 60·scaler above and
            // below its top, inset 30 pixels per side.
            bgpopupRect = new Rect((Screen.width - (emailpopupbg.width * scaler * 1.6f)) / 2, 80, emailpopupbg.width * 1.6f * scaler, emailpopupbg.height * 1.5f * scaler);
            blackoutRect = new Rect(0, 0, Screen.width, Screen.height);
            titleRect = new Rect(bgpopupRect.x + 30, bgpopupRect.y - 60 * scaler, bgpopupRect.width - 60, bgpopupRect.height);
            textRect = new Rect(bgpopupRect.x + 30, bgpopupRect.y + 60 * scaler, bgpopupRect.width - 60, bgpopupRect.height);

            // init inputemail
            inputemail = GetTextWithKey("EMAIL_FIELD");

            // Runs the WAITING entry work: input unlocked and field placed at yPosInit.
            SetNextState(eSTATE.WAITING);
        }

        void OnLanguageChanged(eCHOCO_LANGUAGE lang)
        {
            // init inputemail
            inputemail = GetTextWithKey("EMAIL_FIELD");
        }

        /// <summary>
        /// Trace with scaler 1.0, a 200×100 background and ypos 20: ypos becomes 20 + 110 − 125 =
        /// 5, so bgRect is 300×125 at y 5 and bgRect2 is 95% as wide; the behind rects return to
        /// 200×100 at y 5 + 62.5 + 50 = 117.5, starting just above the field's bottom edge.
        /// </summary>
        void MakeRect(float ypos)
		{

			// Recomputed on every call so a changed screen size is picked up at the next layout.
			scaler = (Screen.width  + Screen.height) / (6.0f * emailBackground.width);

			float centerx = Screen.width / 2.0f;
			
			ypos += emailBackground.height*scaler*1.1f;
			
			float height = emailBackground.height*scaler*1.25f;
			float width = emailBackground.width*scaler*1.5f;
			float width2 = width*0.95f;
			
			ypos -= height;
			
			bgRect   = new Rect (centerx - width / 2.0f, ypos, width, height);
			bgRect2  = new Rect (centerx - width2 / 2.0f, ypos, width2, height);
			ypos += height*0.5f;
			height /= 1.25f;
			width /= 1.5f;
			ypos += height*0.5f;
			
			behindRect   = new Rect(centerx - width / 2.0f, ypos, width,height);
			behindRect2  = new Rect(centerx - width / 2.0f, ypos, width,height);
			
		}

        bool IsValidEmail(string strIn)
        {
            return Regex.IsMatch(strIn, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,17})(\]?)$");
        }


        IEnumerator SendText()
        {
            keydowns = 0;
            // Started as its own coroutine, so this coroutine does not wait for the registration
            // call.
            StartCoroutine(webservice_put.SOWS_RegisterEmail(inputemail, chocoProjectPrefs.GetString(eCHOCO_PREF.BUNDLE_IDENTIFIER), "1.0"));
            WWWForm form = new WWWForm();

            form.AddField("u", "YOUR_LIST_USER_ID");
            form.AddField("id", "YOUR_LIST_ID");
            form.AddField("EMAIL", inputemail);

            // Posts the list user id, list id and address as a form and waits for the response
            // before releasing the input lock; the response is not inspected.
            WWW link = new WWW("https://lists.example/subscribe/post", form);

            yield return link;
            chocoLockInput.Unlock(s_LockKey);
            yield return null;
        }

        IEnumerator ShowPrivacy()
        {
            chocoChildSecurity.ShowChildSecurity();
            // Polls every 0.05 seconds until the gate is closed.
            while (chocoChildSecurity.IsVisible())
            {
                yield return new WaitForSeconds(0.05f);
            }
            if (chocoChildSecurity.IsAllowed())
            {
                chocoPlugins.Instance().EnableChildSecurity(false);
                // Moves the web view off screen with a zero-size rectangle before opening the
                // page.
                chocoPlugins.Instance().SetWebViewRectInPixels(new Rect(-1, -1, 0, 0));
                {
                    string url;
                    // Chooses the page from the device language, not from chocoI18N's current
                    // language, so the debug menu's choice does not change it.
                    if (Application.systemLanguage == SystemLanguage.French)
                        url = "http://www.publisher.example/privacypolicy";
                    else
                        url = "http://www.publisher.example/en/privacypolicy";
                    chocoPlugins.Instance().OpenURL(url, string.Empty, string.Empty);
                }
            }
            // Runs whether or not access was granted.
            chocoChildSecurity.Disallow();
            yield return null;
        }
		
		private string GetTextWithKey(string key)
        {
            return chocoI18N.GetTextWithKey(kChocoI18N_Prefix, key);
        }

        // ==================================================================================================
        // FSM
        void InitState()
        {
            // Entry work: NONE and WAITING release the lock and put the field back at yPosInit;
            // SHOW_CHILD_SECURITY turns on the blackout and moves the field up to yPosEnterEmail;
            // the other states have none.
            switch (m_State)
            {
                case eSTATE.NONE:
                    bShowBG = false;
                    chocoLockInput.Unlock(s_LockKey);
                    MakeRect(yPosInit);
                    break;
                case eSTATE.WAITING:
                    bShowBG = false;
                    chocoLockInput.Unlock(s_LockKey);
                    MakeRect(yPosInit);
                    break;
                case eSTATE.SHOW_CHILD_SECURITY:
                    bShowBG = true;
                    MakeRect(yPosEnterEmail);
                    break;
                case eSTATE.WAIT_CHILD_SECURITY:
                    break;
                case eSTATE.VALIDATE_CHILD_SECURITY:
                    break;
                case eSTATE.SET_FOCUS:
                    break;
                case eSTATE.ENTER_EMAIL:
                    break;
                case eSTATE.SEND_EMAIL:
                    break;
                case eSTATE.DISPLAY_ERROR:
                    break;
                case eSTATE.DISPLAY_SUCCESS:
                    break;
            }
        }

        void DoState()
        {

            // Do Background Drawing
            GUI.color = Color.white;
            GUI.backgroundColor = Color.black;
            // A fresh style is built on every OnGUI call; its size and alignment are changed
            // before each draw below.
            GUIStyle fieldstyle = new GUIStyle(GUIStyle.none);
            fieldstyle.font = font;

            // Round UP always for textfield font size: prevent y scaling from disappearing

            float fontsize = scaler * 30;
            // Rounding up keeps a small scaler from giving size zero; scaler 0.82 gives 24.6,
            // drawn at 25.
            fieldstyle.fontSize = (int)Mathf.Ceil(fontsize);

            fieldstyle.alignment = TextAnchor.MiddleCenter;
            fieldstyle.normal.textColor = Color.black;

            GUI.depth = -100;

            // Show Black
            if (bShowBG)
                GUI.DrawTexture(blackoutRect, emailblack);

            // While input is locked the privacy button is still drawn, keeping the layout, but a
            // click does nothing.
            if (chocoLockInput.isUnlocked())
            {
                if (GUI.Button(behindRect, emailbehindBackground, GUIStyle.none))
                {
                    StartCoroutine(ShowPrivacy());
                }
            }
            else
                GUI.Button(behindRect, emailbehindBackground, GUIStyle.none);

            fontsize = scaler * 40;
            fieldstyle.fontSize = (int)Mathf.Ceil(fontsize);
            fieldstyle.alignment = TextAnchor.MiddleCenter;
            GUI.Label(behindRect2, GetTextWithKey("EMAIL_PRIVACY_POLICY"), fieldstyle);

            GUI.DrawTexture(bgRect, emailBackground);
            fontsize = scaler * 50;
            fieldstyle.fontSize = (int)Mathf.Ceil(fontsize);
            fieldstyle.alignment = TextAnchor.MiddleLeft;

            // The next state is collected during the switch and applied once at the end, so exit
            // and entry work never runs mid-draw.
            eSTATE newState = m_State;

            switch (m_State)
            {
                case eSTATE.NONE:
                    break;

                case eSTATE.WAITING:
                    fieldstyle.alignment = TextAnchor.MiddleCenter;
                    if ((GUI.Button(bgRect2, inputemail, fieldstyle)) && (chocoLockInput.isUnlocked()))
                        newState = eSTATE.SHOW_CHILD_SECURITY;
                    break;

                case eSTATE.SHOW_CHILD_SECURITY:
                    GUI.Label(bgRect2, inputemail, fieldstyle);
                    // Called once, since this state moves on in the same frame.
                    chocoChildSecurity.ShowChildSecurity();
                    LoseFocus();
                    focusDelay = 0f;
                    newState = eSTATE.WAIT_CHILD_SECURITY;
                    break;

                case eSTATE.WAIT_CHILD_SECURITY:
                    GUI.Label(bgRect2, inputemail, fieldstyle);
                    if (!chocoChildSecurity.IsVisible())
                    {
                        focusDelay += Time.deltaTime;
                        // Waits half a second after the gate closes before reading its result.
                        if (focusDelay > 0.5f)
                            newState = eSTATE.VALIDATE_CHILD_SECURITY;
                    }
                    break;

                case eSTATE.VALIDATE_CHILD_SECURITY:
                    if (chocoChildSecurity.IsAllowed())
                    {
                        GUI.SetNextControlName("myTextField2");
                        inputemail = GUI.TextField(bgRect2, inputemail, fieldstyle);
                        newState = eSTATE.SET_FOCUS;
                        focusDelay = 0f;
                    }
                    else
                    {
                        GUI.Label(bgRect2, inputemail, fieldstyle);
                        // Denied: WAITING's entry work releases the lock and moves the field back
                        // down.
                        newState = eSTATE.WAITING;
                    }
                    break;

                case eSTATE.SET_FOCUS:
                    GUI.SetNextControlName("myTextField2");
                    GUI.TextField(bgRect2, inputemail, fieldstyle);
                    GUI.FocusControl("myTextField2");
                    // Taken every frame here; released on entering WAITING or NONE, on dismissing
                    // either popup, or when SendText finishes.
                    chocoLockInput.Lock(s_LockKey);
                    focusDelay += Time.deltaTime;
                    // After 0.2 s the keyboard is created on the first frame, then the state waits
                    // until it reports visible; it starts empty, not with the current text.
                    if (focusDelay > 0.2f)
                    {
                        if (m_OpenKB == null)
                        {
                            m_OpenKB = new TouchScreenKeyboard("", TouchScreenKeyboardType.EmailAddress, false, false, false, false, "");
                        }
                        else if (TouchScreenKeyboard.visible)
                        {
                            newState = eSTATE.ENTER_EMAIL;
                        }
                    }
                    break;

                case eSTATE.ENTER_EMAIL:
                    bool bEntered = false;
                    GUI.SetNextControlName("myTextField2");
                    // Empty keyboard text shows the localized prompt, and that prompt is what gets
                    // validated on submit.
                    if (m_OpenKB.text == string.Empty)
                        inputemail = GetTextWithKey("EMAIL_FIELD");
                    else
                        inputemail = m_OpenKB.text;
                    GUI.TextField(bgRect2, inputemail, fieldstyle);
                    // Submit happens when the keyboard closes after having been open, or on a
                    // Return or keypad Enter key event, down or up.
                    if (!TouchScreenKeyboard.visible)
                    {
                        if (keyboardwasout)
                        {
                            keyboardwasout = false;
                            bEntered = true;
                        }
                    }
                    else
                        keyboardwasout = true;
                    Event e = Event.current;
                    if (e.type == EventType.KeyDown || e.type == EventType.KeyUp)
                    {
                        if (e.keyCode == KeyCode.KeypadEnter || e.keyCode == KeyCode.Return)
                        {

                            bEntered = true;
                        }
                    }
                    if (bEntered)
                    {
                        if (IsValidEmail(inputemail))
                        {
                            StartCoroutine(SendText());
                            GoodDisplay = false;
                            ErrorDisplay = false;
                            focusDelay = 0f;
                            newState = eSTATE.SEND_EMAIL;
                        }
                        else
                        {
                            // Set to 1 here so the error popup closes at the next button release
                            // without first waiting for the button to be up.
                            keydowns = 1;
                            ErrorDisplay = true;
                            newState = eSTATE.DISPLAY_ERROR;
                        }
                    }
                    break;

                case eSTATE.SEND_EMAIL:
                    GUI.Label(bgRect2, inputemail, fieldstyle);

                    focusDelay += Time.deltaTime;
                    // After 0.2 s the state moves on only once a result flag is set; with neither
                    // set it keeps showing the address, and with both set success wins because its
                    // check comes last.
                    if (focusDelay > 0.2f)
                    {
                        keydowns = 0;
                        if (ErrorDisplay)
                            newState = eSTATE.DISPLAY_ERROR;
                        if (GoodDisplay)
                            newState = eSTATE.DISPLAY_SUCCESS;
                    }
                    break;

                case eSTATE.DISPLAY_ERROR:

                    GUI.DrawTexture(bgpopupRect, emailpopupbg);
                    fontsize = scaler * 30;
                    fieldstyle.fontSize = (int)Mathf.Ceil(fontsize);
                    fieldstyle.alignment = TextAnchor.MiddleCenter;
                    GUI.Label(titleRect, GetTextWithKey("POP_UP_INVALID_TT"), fieldstyle);
                    GUI.Label(textRect, GetTextWithKey("POP_UP_INVALID_TXT"), fieldstyle);

                    // Two phases: first see the button up, then close on its release.
                    if (keydowns == 0)
                    {
                        if (!Input.GetMouseButton(0))
                            keydowns = 1;
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        keydowns = 0;
                        ErrorDisplay = false;
                        chocoLockInput.Unlock(s_LockKey);
                        chocoChildSecurity.Disallow();
                        LoseFocus();
                        // Unlike success, this path stores no preference; WAITING's entry work
                        // unlocks and moves the field back down.
                        inputemail = GetTextWithKey("EMAIL_FIELD");
                        newState = eSTATE.WAITING;
                    }

                    break;
                case eSTATE.DISPLAY_SUCCESS:

                    GUI.DrawTexture(bgpopupRect, emailpopupbg);
                    fontsize = scaler * 30;
                    fieldstyle.fontSize = (int)Mathf.Ceil(fontsize);
                    fieldstyle.alignment = TextAnchor.MiddleCenter;

                    GUI.Label(titleRect, GetTextWithKey("POP_UP_THANKS_TT"), fieldstyle);
                    GUI.Label(textRect, GetTextWithKey("POP_UP_THANKS_TXT"), fieldstyle);
                    if (keydowns == 0)
                    {
                        if (!Input.GetMouseButton(0))
                            keydowns = 1;
                    }
                    else if (Input.GetMouseButtonUp(0))
                    {
                        displayemailfield = false;
                        keydowns = 0;
                        GoodDisplay = false;
                        chocoLockInput.Unlock(s_LockKey);
                        chocoChildSecurity.Disallow();
                        // Makes OnGUI return early in this and every later run.
                        PlayerPrefs.SetInt("emailentered", 1);
                        newState = eSTATE.NONE;
                    }

                    break;
            }

            if (newState != m_State)
                SetNextState(newState);
        }

        void EndState()
        {
            switch (m_State)
            {
                case eSTATE.NONE:
                    break;
                case eSTATE.WAITING:
                    break;
                case eSTATE.SHOW_CHILD_SECURITY:
                    break;
                case eSTATE.WAIT_CHILD_SECURITY:
                    break;
                case eSTATE.VALIDATE_CHILD_SECURITY:
                    break;
                case eSTATE.SET_FOCUS:
                    break;
                case eSTATE.SEND_EMAIL:
                    break;
                case eSTATE.ENTER_EMAIL:
                    // Leaving ENTER_EMAIL deactivates and drops the keyboard and restores the
                    // lower layout before the next state's entry work.
                    if (m_OpenKB != null)
                    {
                        m_OpenKB.active = false;
                        m_OpenKB = null;
                    } 
                    MakeRect(yPosInit);
                    break;
                case eSTATE.DISPLAY_ERROR:
                    break;
                case eSTATE.DISPLAY_SUCCESS:
                    break;
            }
        }

        void SetNextState(eSTATE state)
        {
            // The old state's exit work must run before m_State changes, otherwise the new state's
            // exit branch would run instead.
            EndState();
            m_State = state;
            InitState();
        }

    }

}
