/*
 * Drives one market scene in which items are dragged from a stall onto a scale. Awake finds the
 * scene objects, loads the audio clips and resets the shared static fields of
 * LittleMarket_globales2, and Start then fixes the display settings. Each frame, Update passes
 * control to one of four stall handlers chosen by state_game, unless a popup or the "enough" flag
 * freezes input. A handler runs a press, drag and release cycle: a press records the item under
 * the pointer in mypickup, and the drag copy follows the pointer until the button is released. A
 * release then either drops the item or puts a sprite copy on the scale and adds its weight, and
 * in list modes Verif_poids checks for an exact weight match and shows a speech bubble through the
 * Bulle_on and Bulle_off coroutines.
 */
using UnityEngine;
using MyProject.Common2;

public class LittleMarket_createboxes : MonoBehaviour
{

    /// <summary>
    /// Set from the object named "pelle" in Awake. While a held item needs it, the handlers parent
    /// it to that item's drag copy, and vire_la_pelle detaches it again after every release.
    /// </summary>
    public static GameObject obj_pelle;
    public static int      id;
    public int             frames;
    public static string   globalkey;
    /// <summary>
    /// Index 0–14 of the stall item being dragged, or -1 when nothing is held. Every release path
    /// puts it back to -1, and a new press is only accepted while it is -1. It is static, so all
    /// instances of this component share it.
    /// </summary>
    public static long     mypickup = -1;

    /// <summary>
    /// Runs after Awake. It switches to full screen at the display's current resolution and sets
    /// the frame rate, vSync and anti-aliasing settings.
    /// </summary>
    private void Start()
    {
        frames = 0;
        Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 1;
        QualitySettings.antiAliasing = 2;
    } // function Start 

    /// <summary>
    /// Converts a pointer position in pixels into a local position for the drag copy of item id.
    /// The screen height spans 2 units centred on zero. On a 1920x1080 screen the ratio is 1.778,
    /// so a pointer at (1440, 810) becomes (480, 270) after centring, which gives v.x =
    /// 1.778*2*480/1920 = 0.889 and v.y = 2*270/1080 = 0.5.
    /// </summary>
    private void SetPositionOfPickup(long id, float x, float y)
    {
        Vector3 v = new Vector3();
        // variables
        float largeur = Screen.width;
        // Both sizes are read again on every call, so a change of resolution is picked up on the
        // next drag.
        float hauteur = Screen.height;
        float ratio = largeur / hauteur;
        // Moves the origin from the bottom-left corner of the screen to its centre, so the result
        // is signed.
        x -= largeur / 2;
        y -= hauteur / 2;
        // ratio*2/largeur is the same as 2/hauteur, so both axes convert pixels at one rate. A
        // pointer at the right edge therefore gives v.x equal to the aspect ratio, not 1.
        v.x = ratio * 2.0f * x / largeur;
        v.y = 2.0f * y / hauteur;
        // The depth is fixed and does not depend on where the pointer is.
        v.z = -8.1f;
        // id is used directly as an index into pickitems, so it must lie in 0–14, the range that
        // Awake fills.
        MyProject.Common2.LittleMarket_globales2.pickitems[id].transform.localPosition = v;
    } // function SetPositionOfPickup 

    /// <summary>
    /// Runs every frame. It quits on the Android back key, returns early while popup or assez is 1,
    /// and otherwise runs the handler of the current stall.
    /// </summary>
    private void Update()
    {
        // On Android the back button is reported as KeyCode.Escape, which is why the quit check is
        // limited to that platform.
        if (Application.platform == RuntimePlatform.Android &&
            Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }

        // An open popup blocks all dragging. The quit check above still runs, because it comes
        // first.
        if (LittleMarket_globales2.popup == 1)
        {
            return;
        }

        // assez is set to 1 by Verif_poids on a weight match. No code in this class sets it back,
        // so dragging stays frozen until something else clears it.
        if (LittleMarket_globales2.assez == 1)
        {
            return;
        }

        // Each value from 1 to 4 selects one stall's handler. Any other value leaves the frame
        // with nothing to do.
        switch (LittleMarket_globales2.state_game)
        {
            case 1:
                Update_tab1();
                break;
            case 2:
                Update_tab2();
                break;
            case 3:
                Update_tab3();
                break;
            case 4:
                Update_tab4();
                break;
        }
    } // function Update 

    /// <summary>
    /// Returns 1 when the weight on the scale exactly matches the target for the item on the scale,
    /// and 0 otherwise. It first builds a combined id from the stall and the scale's item, then
    /// skips entries flagged in tb_id. Next it walks the linked list of entries in str, starting at
    /// premiere, to find that id. On a match it shows the bubble, sets assez, plays sounds, shows
    /// the validation panel and records the item in the stall's stocke_coche array.
    /// </summary>
    private int Verif_poids(long id)
    {
        // variables
        GameObject  panneau;
        // The search starts at the head of the list, premiere. The loop below reads str[i] before
        // it checks anything else, so premiere must be a valid index.
        int         i = LittleMarket_globales2.premiere;
        bool        trouve = false;
        // The bubble text is fetched before any check, even when no match follows.
        string      str = LittleMarket_languagetreatment.GetTextWithKey("SELLER_much_goods");
        // Each stall owns a block of 15 ids. With state_game 3 and balance 4, for example, the
        // combined id is 30 + 4 = 34. Any other state_game leaves LittleMarket_globales2.id
        // unchanged.
        switch (LittleMarket_globales2.state_game)
        {
            case 1:
                LittleMarket_globales2.id = LittleMarket_globales2.balance;
                break;
            case 2:
                LittleMarket_globales2.id = 15 + LittleMarket_globales2.balance;
                break;
            case 3:
                LittleMarket_globales2.id = 30 + LittleMarket_globales2.balance;
                break;
            case 4:
                LittleMarket_globales2.id = 45 + LittleMarket_globales2.balance;
                break;
        }

        // An id whose tb_id entry is 1 returns 0 at once, without walking the list.
        if (LittleMarket_globales2.tb_id[LittleMarket_globales2.id] == 1)
        {
            return 0;
        }

        // Follows the apres links from entry to entry. The loop stops when an entry's id equals
        // the combined id, or when apres is negative, which marks the end of the list.
        while (true)
        {
            if (LittleMarket_globales2.str[i].id == LittleMarket_globales2.id)
            {
                trouve = true;
                break;
            }

            if ((i = LittleMarket_globales2.str[i].apres) < 0)
            {
                break;
            }
        }

        // The id is not in the list, so there is no target weight to compare against.
        if (!trouve)
        {
            return 0;
        }

        // Both parts must match exactly. A target of 1 kg 250 g needs poidskilos 1 and
        // poidsgrammes 250, so 1 kg 249 g does not count.
        if (LittleMarket_globales2.poidsgrammes == LittleMarket_globales2.str[i].poidsgrammes &&
            LittleMarket_globales2.poidskilos == LittleMarket_globales2.str[i].poidskilos)
        {
            // The bubble fades in, stays for 2 seconds, then starts Bulle_off by itself.
            StartCoroutine(Bulle_on(str, 2));
            // Setting assez stops Update and every stall handler at their early returns from the
            // next frame on.
            LittleMarket_globales2.assez = 1;
            LittleMarket_tools2.Play_sfx("sfx_enough");
            // When unite is false the weight is also spoken, as a total in grams: 1 kg 250 g
            // becomes 1*1000 + 250 = 1250. The 1000L literal makes the product long.
            if (!LittleMarket_globales2.unite)
            {
                LittleMarket_tools2.Play_poids(LittleMarket_globales2.poidskilos * 1000L + LittleMarket_globales2.poidsgrammes);
            }

            // coche_tabN maps the scale's item index to a panel number, which selects the panel
            // named paneauvalide1 to paneauvalide15. Each case then appends balance to its stall's
            // stocke_coche array, advancing that stall's write index by one.
            switch (LittleMarket_globales2.state_game)
            {
                case 1:
                    i = (int)LittleMarket_globales2.coche_tab1[LittleMarket_globales2.balance];
                    panneau = GameObject.Find("paneauvalide" + i);
                    LittleMarket_Helper.SetVisible(panneau, true);
                    LittleMarket_globales2.stocke_coche_tab1[LittleMarket_globales2.index_coche_tab1++] = LittleMarket_globales2.balance;
                    break;
                case 2:
                    i = (int)LittleMarket_globales2.coche_tab2[LittleMarket_globales2.balance];
                    panneau = GameObject.Find("paneauvalide" + i);
                    LittleMarket_Helper.SetVisible(panneau, true);
                    LittleMarket_globales2.stocke_coche_tab2[LittleMarket_globales2.index_coche_tab2++] = LittleMarket_globales2.balance;
                    break;
                case 3:
                    i = (int)LittleMarket_globales2.coche_tab3[LittleMarket_globales2.balance];
                    panneau = GameObject.Find("paneauvalide" + i);
                    LittleMarket_Helper.SetVisible(panneau, true);
                    LittleMarket_globales2.stocke_coche_tab3[LittleMarket_globales2.index_coche_tab3++] = LittleMarket_globales2.balance;
                    break;
                case 4:
                    i = (int)LittleMarket_globales2.coche_tab4[LittleMarket_globales2.balance];
                    panneau = GameObject.Find("paneauvalide" + i);
                    LittleMarket_Helper.SetVisible(panneau, true);
                    LittleMarket_globales2.stocke_coche_tab4[LittleMarket_globales2.index_coche_tab4++] = LittleMarket_globales2.balance;
                    break;
            }

            // Only the match path returns 1, so a caller seeing 1 knows assez is already set.
            return 1;
        }

        return 0;
    } // function Verif_poids 

    /// <summary>
    /// Encrypts a string with AES and returns the result as Base64, and Decrypt reverses it. The
    /// first 16 characters of a fixed string become the key. RijndaelManaged keeps its default
    /// 128-bit block size, which makes this AES-128 in ECB mode with PKCS7 padding.
    /// </summary>
    public static string Encrypt(string toEncrypt)
    {
        // variables
        string  flag = "thisisatemporarykeydonotremoveitorthingswontwork";
        string  text = flag;
        // The Rijndael key must be 128, 192 or 256 bits long. Cutting the string to 16 characters
        // gives the 16-byte key that rm.Key accepts; the full string would be rejected as an
        // invalid key size.
        if (flag.Length > 16)
        {
            text = flag.Substring(0, 16);
        }

        byte[]                          key = System.Text.Encoding.UTF8.GetBytes(text);
        // The plaintext is encoded as UTF-8, and Decrypt decodes with the same encoding, so
        // non-ASCII text survives a round trip.
        byte[]                          val = System.Text.Encoding.UTF8.GetBytes(toEncrypt);
        System.Security.Cryptography.RijndaelManaged rm = new System.Security.Cryptography.RijndaelManaged();
        rm.Key = key;
        // ECB encrypts each 16-byte block on its own and uses no IV, so Decrypt needs only the
        // same key and mode.
        rm.Mode = System.Security.Cryptography.CipherMode.ECB;
        // PKCS7 always adds padding up to a multiple of 16 bytes. A 5-byte input becomes one
        // 16-byte block, which is 24 Base64 characters. A 16-byte input gains a whole extra block
        // and becomes 32 bytes.
        rm.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
        System.Security.Cryptography.ICryptoTransform ct = rm.CreateEncryptor();
        byte[]  results = ct.TransformFinalBlock(val, 0, val.Length);
        // Base64 makes the ciphertext bytes safe to store or pass around as text.
        return System.Convert.ToBase64String(results, 0, results.Length);
    } // function Encrypt 

    /// <summary>
    /// Undoes Encrypt: it decodes the Base64, decrypts with the same key, mode and padding, then
    /// reads the bytes back as UTF-8. Input that is not Base64 throws a FormatException. Data that
    /// is not a whole number of blocks, or whose padding is invalid after decryption, can throw a
    /// CryptographicException.
    /// </summary>
    public static string Decrypt(string toDecrypt)
    {
        // variables
        string  flag = "thisisatemporarykeydonotremoveitorthingswontwork";
        string  text = flag;
        if (flag.Length > 16)
        {
            text = flag.Substring(0, 16);
        }

        byte[]                          key = System.Text.Encoding.UTF8.GetBytes(text);
        // The input must be the Base64 text that Encrypt produced, not raw ciphertext.
        byte[]                          val = System.Convert.FromBase64String(toDecrypt);
        System.Security.Cryptography.RijndaelManaged rm = new System.Security.Cryptography.RijndaelManaged();
        rm.Key = key;
        rm.Mode = System.Security.Cryptography.CipherMode.ECB;
        rm.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
        System.Security.Cryptography.ICryptoTransform ct = rm.CreateDecryptor();
        byte[]  results = ct.TransformFinalBlock(val, 0, val.Length);
        // The padding bytes are removed by TransformFinalBlock, so the bytes decode straight back
        // to the original string.
        return System.Text.Encoding.UTF8.GetString(results);
    } // function Decrypt 

    /// <summary>
    /// Runs before Start and sets up the whole scene. In order, it sets up audio and localisation,
    /// resets the game state, hides overlays and builds 15 boxes. It then indexes the 15 items and
    /// their drag copies, stores the coins, notes and cross positions, and caches the sprite
    /// collections. Last, it adjusts the list and payment UI to Mode_Game and loads the save before
    /// it applies the avatar and the language. GameObject.Find returns null for missing or inactive
    /// objects, so each object found by name here must exist and be active when the scene loads.
    /// </summary>
    private void Awake()
    {
        // variables
        GameObject  croix;
        Vector3     position;
        tk2dSprite  sprt;
        GameObject  obj;
        Color       color;
        tk2dTextMesh txt = null;
        Application.targetFrameRate = 60;
        // full is set to 1 at the start of every scene load.
        LittleMarket_globales2.full = 1;
        LittleMarket_tools2.Change_Texte_Texte("texteliste2", LittleMarket_languagetreatment.GetTextWithKey("COMMON_RETRY"));
        LittleMarket_tools2.Change_Texte_Texte("textnouveau", LittleMarket_languagetreatment.GetTextWithKey("GOODS_NEW_NEW_ITEM"));

        // Runs before any Play_ call so that the audio sources and clip arrays exist before the
        // music is started below.
        Init_Loc_And_Sounds();

        // Music is started only when musique_on_off is 0.
        if (LittleMarket_globales2.musique_on_off == 0)
        {
            LittleMarket_tools2.Play_musique(0);
        }

        LittleMarket_globales2.index_unloker = 0;
        // The list counter shown in mode 2 below reads this value, so it must be set before that
        // switch.
        LittleMarket_globales2.nbliste       = 5;
        LittleMarket_globales2.un_autre      = 0;
        LittleMarket_globales2.Flags         = 0;
        LittleMarket_globales2.m_ViewCamera  = GameObject.Find("Camera").GetComponent<Camera>();
        obj = GameObject.Find("caba");
        LittleMarket_Helper.SetVisible(obj, false);
        // At the start only the first merchant is marked valid. update_marchands runs again after
        // the save is loaded, so saved progress can change this.
        LittleMarket_globales2.valide_marchands[0] = 1;
        LittleMarket_globales2.valide_marchands[1] = 0;
        LittleMarket_globales2.valide_marchands[2] = 0;
        LittleMarket_globales2.valide_marchands[3] = 0;
        LittleMarket_globales2.liste_easy = 0;
        LittleMarket_globales2.liste_hard = 0;
        LittleMarket_globales2.index_liste  = 0;
        LittleMarket_globales2.index_liste_hard  = 0;
        LittleMarket_globales2.fini_payer   = 0;

        LittleMarket_tools2.Stocke_Couleurs();

        obj = GameObject.Find("cercle");
        LittleMarket_Helper.SetVisible(obj, false);
        obj = GameObject.Find("iconeliste2");
        LittleMarket_Helper.SetVisible(obj, false);
        obj = GameObject.Find("bulle");
        // The bubble starts fully transparent. Bulle_on fades it in from whatever alpha the sprite
        // has.
        sprt = obj.GetComponent<tk2dSprite>();
        color = sprt.color;
        color.a = 0;
        sprt.color = color;
        obj = GameObject.Find("textbulle");
        txt = obj.GetComponent<tk2dTextMesh>();
        // The text keeps the bubble's zero alpha but is forced to black. Bulle_on and Bulle_off
        // use the same black and change only the alpha.
        color.r = 0;
        color.g = 0;
        color.b = 0;
        txt.color = color;
        txt.Commit();
        obj_pelle = GameObject.Find("pelle");
        LittleMarket_tools2.init_strs();
        LittleMarket_tools2.update_marchands();

        // boxes[0] is the template found among this object's children. The loop below adds 14
        // clones, so boxes holds 15 entries from 0 to 14.
        LittleMarket_globales2.boxes[0] = chocoUtils.FindInChildren(gameObject, "box", false);
        for (long i = 1; i < 15; i++)
        {
            // Each clone is created at the world origin. Setting parent afterwards keeps that
            // world position, so each clone stays at the origin in world space.
            LittleMarket_globales2.boxes[i] = (GameObject) Instantiate(LittleMarket_globales2.boxes[0], new Vector3(0, 0, 0), Quaternion.identity);
            LittleMarket_globales2.boxes[i].transform.parent = gameObject.transform;
        }
        // Links each index i to its objects: elem<i> is the item on the stall, pick<i> is its drag
        // copy, and pick0<i> is the variant that is cloned onto the scale. Because the names are
        // built by plain concatenation, i = 3 gives "pick03" and i = 12 gives "pick012". Each elem
        // also gets its index in its LittleMarket_identificateur component.
        for (long i = 0; i < 15; i++)
        {
            LittleMarket_globales2.itemsindex[i] = i;
            // The stall handlers raycast against the Collider of each of these objects, so every
            // elem must have one.
            LittleMarket_globales2.items[i] = chocoUtils.FindInChildren(gameObject, "elem" + i, false);
            LittleMarket_globales2.items[i].GetComponent<LittleMarket_identificateur>().id = (int)i;
            LittleMarket_globales2.pickitems[i] = chocoUtils.FindInChildren(gameObject, "pick" + i, false);
            LittleMarket_globales2.pickitems_sansombre[i] = GameObject.Find("pick0" + i);
            // Drag copies start inactive, and a handler activates one only while its item is held.
            LittleMarket_globales2.pickitems[i].SetActive(false);
        }
        // store coins and notes
        for (long i = 0, j = 1; i < 5; i++, j++)
        {
            // j runs from 1 to 5 while i runs from 0 to 4, so the names end in 1 to 5. For the
            // first ten-cent coin, i = 0 finds "piecefree101".
            LittleMarket_globales2.p010[i]  = GameObject.Find("piecefree10" + j);
            LittleMarket_globales2.p050[i]  = GameObject.Find("piecefree50" + j);
            LittleMarket_globales2.p100[i]  = GameObject.Find("piecefree1" + j);
            LittleMarket_globales2.p200[i]  = GameObject.Find("piecefree2" + j);
            LittleMarket_globales2.p1000[i] = GameObject.Find("billetfree10" + j);
            LittleMarket_globales2.p2000[i] = GameObject.Find("billetfree20" + j);
        }

        // store cross positions
		for (long i = 0; i < 60; i++)
        {
            // The crosses are named croix1 to croix60, and row i of xy_croix stores the x and y of
            // croix(i+1). The z value is dropped.
            long index = i + 1;
            croix = GameObject.Find("croix" + index);
            position = croix.transform.localPosition;
            LittleMarket_globales2.xy_croix[i, 0] = position.x;
            LittleMarket_globales2.xy_croix[i, 1] = position.y;
        }

        // Clear_Fric runs after the coin and note objects are stored, so it can work on those
        // arrays.
        LittleMarket_tools2.Clear_Fric();
        LittleMarket_globales2.obj_fruits = GameObject.Find("pomme");
        // For each merchant, the scene object, its tk2dSprite and that sprite's collection are
        // cached, so sprites can later be changed without searching by name again.
        LittleMarket_globales2.sprt_fruits = LittleMarket_globales2.obj_fruits.GetComponent<tk2dSprite>();
        LittleMarket_globales2.data_fruits = LittleMarket_globales2.sprt_fruits.Collection;
        LittleMarket_globales2.obj_boucher = GameObject.Find("saucisse");
        LittleMarket_globales2.sprt_boucher = LittleMarket_globales2.obj_boucher.GetComponent<tk2dSprite>();
        LittleMarket_globales2.data_boucher = LittleMarket_globales2.sprt_boucher.Collection;
        LittleMarket_globales2.obj_poissonier = GameObject.Find("cabillaud");
        LittleMarket_globales2.sprt_poissonier = LittleMarket_globales2.obj_poissonier.GetComponent<tk2dSprite>();
        LittleMarket_globales2.data_poissonier = LittleMarket_globales2.sprt_poissonier.Collection;
        LittleMarket_globales2.obj_fromager = GameObject.Find("fromage");
        LittleMarket_globales2.sprt_fromager = LittleMarket_globales2.obj_fromager.GetComponent<tk2dSprite>();
        LittleMarket_globales2.data_fromager = LittleMarket_globales2.sprt_fromager.Collection;
        LittleMarket_globales2.obj_interface = GameObject.Find("iconevalide");
        LittleMarket_globales2.sprt_interface = LittleMarket_globales2.obj_interface.GetComponent<tk2dSprite>();
        LittleMarket_globales2.data_interface = LittleMarket_globales2.sprt_interface.Collection;
        obj = GameObject.Find("iconeliste");
        // Mode 0 hides the list icon and its counter. Mode 1 shows the icon without a counter.
        // Mode 2 shows both, with the counter reading "5 x" from the nbliste value set above. Any
        // other mode leaves both untouched.
        switch (LittleMarket_globales2.Mode_Game)
        {
            case 0:
                LittleMarket_Helper.SetVisible(obj, false);
                obj = GameObject.Find("texteiconeliste");
                LittleMarket_Helper.SetVisible(obj, false);
                break;
            case 1:
                LittleMarket_Helper.SetVisible(obj, true);
                obj = GameObject.Find("texteiconeliste");
                LittleMarket_Helper.SetVisible(obj, false);
                break;
            case 2:
                LittleMarket_Helper.SetVisible(obj, true);
                obj = GameObject.Find("texteiconeliste");
                // The "0" format writes a whole number with no decimals. The text is applied only
                // after Commit.
                obj.GetComponent<tk2dTextMesh>().text = LittleMarket_globales2.nbliste.ToString("0") + " x";
                obj.GetComponent<tk2dTextMesh>().Commit();
                break;
        }

        // The pay button is visible only in mode 0.
        obj = GameObject.Find("payerliste");
        switch (LittleMarket_globales2.Mode_Game)
        {
            case 0:
                LittleMarket_Helper.SetVisible(obj, true);
                break;
            case 1:
            case 2:
                LittleMarket_Helper.SetVisible(obj, false);
                break;
        }

        LittleMarket_tools2.Init_etals_depart();
        // Load runs after all the defaults above, so saved values replace them. The player name,
        // the avatar and update_marchands are read after it, so they reflect the loaded save.
        LittleMarket_savefile.Load();
        LittleMarket_tools2.Change_Texte_Texte("avatarname", LittleMarket_globales2.name_player);
        obj = GameObject.Find("avatar");
        sprt = obj.GetComponent<tk2dSprite>();
        // The saved avatar number indexes tb_avatar, so it must be inside that table.
        sprt.SetSprite(LittleMarket_tools2.tb_avatar[LittleMarket_globales2.avatar]);
        LittleMarket_tools2.update_marchands();

        // A language name not listed here leaves language unchanged. Init_Loc_And_Sounds made the
        // same choice earlier.
        switch (LittleMarket_languagetreatment.myLanguage)
        {
            case "English":
                LittleMarket_globales2.language = LittleMarket_Constants2.ENGLISH;
                break;
            case "French":
                LittleMarket_globales2.language = LittleMarket_Constants2.FRANCAIS;
                break;
            case "German":
                LittleMarket_globales2.language = LittleMarket_Constants2.DEUTSCH;
                break;
            case "Spanish":
                LittleMarket_globales2.language = LittleMarket_Constants2.ESPAGNOL;
                break;
            case "Italian":
                LittleMarket_globales2.language = LittleMarket_Constants2.ITALIEN;
                break;
            case "Dutch":
                LittleMarket_globales2.language = LittleMarket_Constants2.NEDERLANDS;
                break;
            case "Portuguese":
                LittleMarket_globales2.language = LittleMarket_Constants2.PORTUGAIS;
                break;
        }

        // The list is set up only after the save and the language are in place.
        LittleMarket_tools2.Init_liste();

        // Modes 1 and 2 end the method here. Only mode 0 hides the validation panels and the cross
        // labels below.
        if (LittleMarket_globales2.Mode_Game > 0)
        {
            return;
        }

		// Hides paneauvalide1 to paneauvalide15, one panel for each stall item. Verif_poids shows
		// them again one at a time.
		for (long i = 1; i < 16; i++)
        {
            obj = GameObject.Find("paneauvalide" + i);
            LittleMarket_Helper.SetVisible(obj, false);
        }

        // Hides the 60 labels textcroix1 to textcroix60, which share their numbering with the
        // croix objects stored above.
        for (long i = 1; i < 61; i++)
        {
            obj = GameObject.Find("textcroix" + i);
            LittleMarket_Helper.SetVisible(obj, false);
        }
    } // function Awake 

    /// <summary>
    /// Sets the bubble text, then raises the alpha of the bubble and its black text by 0.08 every
    /// 0.03 seconds until it reaches 1. From 0 this takes 13 steps, because 12 steps give 0.96 and
    /// the 13th is clamped to 1, which is about 0.39 seconds. It then waits time seconds, where 0
    /// means no wait, and starts Bulle_off.
    /// </summary>
    private System.Collections.IEnumerator Bulle_on(string texte, int time = 0)
    {
        GameObject  obj  = GameObject.Find("bulle");
        tk2dSprite  sprt = obj.GetComponent<tk2dSprite>();
        Color       color = sprt.color;
        GameObject  objt = GameObject.Find("textbulle");
        tk2dTextMesh textmesh = objt.GetComponent<tk2dTextMesh>();
        // The text colour copies the bubble colour and zeroes its red, green and blue, so the text
        // is black and fades together with the bubble.
        Color       colort = color;
        colort.r = 0;
        colort.g = 0;
        colort.b = 0;
        float       target = 1;
        // The text is changed before the fade starts, so it already shows at the first visible
        // step.
        objt.GetComponent<tk2dTextMesh>().text = texte;
        objt.GetComponent<tk2dTextMesh>().Commit();
        // The loop can test for exact equality because each step clamps alpha to exactly the
        // target once it would pass it. Without that clamp, 0.08 steps could jump over 1 and the
        // loop would never end.
        while (color.a != target)
        {
            if (color.a > target)
            {
                color.a -= 0.08f;
                if (color.a < target)
                {
                    color.a = target;
                }
            }
            else
            {
                color.a += 0.08f;
                if (color.a > target)
                {
                    color.a = target;
                }
            }
            sprt.color = color;
            colort.a = color.a;
            textmesh.color = colort;
            textmesh.Commit();
            // The step time is in scaled seconds, so if Time.timeScale were 0 the fade would stop.
            yield return new WaitForSeconds(0.03f);
        }

        if (time != 0)
        {
            yield return new WaitForSeconds(time);
        }

        // The fade-out runs as its own coroutine, so Bulle_on ends here.
        StartCoroutine(Bulle_off());
    } // function Bulle_on 

    /// <summary>
    /// Fades the bubble and its text out at 0.04 alpha every 0.03 seconds. From 1 to 0 this takes
    /// 25 steps, about 0.75 seconds. It then clears test_monnaie.
    /// </summary>
    private System.Collections.IEnumerator Bulle_off()
    {
        GameObject  obj  = GameObject.Find("bulle");
        tk2dSprite  sprt = obj.GetComponent<tk2dSprite>();
        // The starting alpha is read from the sprite. If the bubble is already transparent, the
        // loop is skipped and test_monnaie is cleared at once.
        Color       color = sprt.color;
        GameObject  objt = GameObject.Find("textbulle");
        tk2dTextMesh textmesh = objt.GetComponent<tk2dTextMesh>();
        Color       colort = color;
        colort.r = 0;
        colort.g = 0;
        colort.b = 0;
        float       target = 0;
        while (color.a != target)
        {
            if (color.a > target)
            {
                // The clamp below makes the last step land exactly on 0, so the equality test
                // above ends the loop.
                color.a -= 0.04f;
                if (color.a < target)
                {
                    color.a = target;
                }
            }
            else
            {
                color.a += 0.04f;
                if (color.a > target)
                {
                    color.a = target;
                }
            }
            sprt.color = color;
            colort.a = color.a;
            textmesh.color = colort;
            textmesh.Commit();
            yield return new WaitForSeconds(0.03f);
        }

        // test_monnaie is cleared only when the fade-out finishes, so every Bulle_on call
        // eventually resets it.
        LittleMarket_globales2.test_monnaie = 0;
    } // function Bulle_off 

    /// <summary>
    /// Sets language from myLanguage, adds three AudioSources to this object, and loads the clips
    /// into arrays with fixed indices. It loads 2 music tracks, 17 common effects and 65 spoken
    /// clips for the chosen language.
    /// </summary>
    private void Init_Loc_And_Sounds()
    {
        switch (LittleMarket_languagetreatment.myLanguage)
        {
            case "English":
                LittleMarket_globales2.language = LittleMarket_Constants2.ENGLISH;
                break;
            case "French":
                LittleMarket_globales2.language = LittleMarket_Constants2.FRANCAIS;
                break;
            case "German":
                LittleMarket_globales2.language = LittleMarket_Constants2.DEUTSCH;
                break;
            case "Spanish":
                LittleMarket_globales2.language = LittleMarket_Constants2.ESPAGNOL;
                break;
            case "Italian":
                LittleMarket_globales2.language = LittleMarket_Constants2.ITALIEN;
                break;
            case "Dutch":
                LittleMarket_globales2.language = LittleMarket_Constants2.NEDERLANDS;
                break;
            case "Portuguese":
                LittleMarket_globales2.language = LittleMarket_Constants2.PORTUGAIS;
                break;
        }

        // Awake runs this, so each scene load adds three new AudioSource components to this
        // object.
        LittleMarket_globales2.audio_Musique = gameObject.AddComponent<AudioSource>();
        LittleMarket_globales2.audio_Sounds  = gameObject.AddComponent<AudioSource>();
        LittleMarket_globales2.audio_Sfx     = gameObject.AddComponent<AudioSource>();
        LittleMarket_globales2.musiques = new Object[2];
        LittleMarket_globales2.musiques[0] = chocoUtils.LoadResource<AudioClip>("MUSIC/cachecache_theme");
        LittleMarket_globales2.musiques[1] = chocoUtils.LoadResource<AudioClip>("MUSIC/music_def");

        // The order of this array defines each effect's index, from 0 for clic_sfx to 16 for
        // sfx_wrong.
        LittleMarket_globales2.sfxs = new Object[17];
        LittleMarket_globales2.sfxs[0] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/clic_sfx");
        LittleMarket_globales2.sfxs[1] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/nav_sfx");
        LittleMarket_globales2.sfxs[2] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/play_sfx");
        LittleMarket_globales2.sfxs[3] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/pop_up_sfx");
        LittleMarket_globales2.sfxs[4] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_cash_register");
        LittleMarket_globales2.sfxs[5] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_coin_purse");
        LittleMarket_globales2.sfxs[6] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_drop_object");
        LittleMarket_globales2.sfxs[7] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_enough");
        LittleMarket_globales2.sfxs[8] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_go_basket");
        LittleMarket_globales2.sfxs[9] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_go_scale");
        LittleMarket_globales2.sfxs[10] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_new");
        LittleMarket_globales2.sfxs[11] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_payment_bill");
        LittleMarket_globales2.sfxs[12] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_payment_coin");
        LittleMarket_globales2.sfxs[13] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_right_change");
        LittleMarket_globales2.sfxs[14] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_shopping_liste_done");
        LittleMarket_globales2.sfxs[15] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_welcom");
        LittleMarket_globales2.sfxs[16] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_wrong");

        // The 65 spoken clips are grouped by prefix: 0–14 are b_, 15–29 are c_, 30 is the new-item
        // line, 31–45 are m_, 46–60 are p_, and 61–64 are the four seller lines.
        LittleMarket_globales2.sounds = new Object[65];
        string dossier = string.Empty;
        string suffixe = string.Empty;
        // Every clip path is built as folder + name + suffix. For French, for example, the first
        // one is "SFX/FR/b_bifteck_fr". A language not listed here leaves both parts empty.
        switch (LittleMarket_languagetreatment.myLanguage)
        {
            case "English":
                dossier = "SFX/EN/";
                suffixe = "_en";
                break;
            case "French":
                dossier = "SFX/FR/";
                suffixe = "_fr";
                break;
            case "German":
                dossier = "SFX/DE/";
                suffixe = "_de";
                break;
            case "Spanish":
                dossier = "SFX/ES/";
                suffixe = "_es";
                break;
            case "Italian":
                dossier = "SFX/IT/";
                suffixe = "_it";
                break;
            case "Dutch":
                dossier = "SFX/NL/";
                suffixe = "_nl";
                break;
            case "Portuguese":
                dossier = "SFX/PT/";
                suffixe = "_pt";
                break;
        }

        LittleMarket_globales2.sounds[0] = chocoUtils.LoadResource<AudioClip>(dossier + "b_bifteck" + suffixe);
        LittleMarket_globales2.sounds[1] = chocoUtils.LoadResource<AudioClip>(dossier + "b_boudin" + suffixe);
        LittleMarket_globales2.sounds[2] = chocoUtils.LoadResource<AudioClip>(dossier + "b_cote_agneau" + suffixe);
        LittleMarket_globales2.sounds[3] = chocoUtils.LoadResource<AudioClip>(dossier + "b_cote_boeuf" + suffixe);
        LittleMarket_globales2.sounds[4] = chocoUtils.LoadResource<AudioClip>(dossier + "b_escaloppe" + suffixe);
        LittleMarket_globales2.sounds[5] = chocoUtils.LoadResource<AudioClip>(dossier + "b_jambon_blanc" + suffixe);
        LittleMarket_globales2.sounds[6] = chocoUtils.LoadResource<AudioClip>(dossier + "b_jambon_cru" + suffixe);
        LittleMarket_globales2.sounds[7] = chocoUtils.LoadResource<AudioClip>(dossier + "b_lard" + suffixe);
        LittleMarket_globales2.sounds[8] = chocoUtils.LoadResource<AudioClip>(dossier + "b_poulet" + suffixe);
        LittleMarket_globales2.sounds[9] = chocoUtils.LoadResource<AudioClip>(dossier + "b_roti_boeuf" + suffixe);
        LittleMarket_globales2.sounds[10] = chocoUtils.LoadResource<AudioClip>(dossier + "b_roti_veau" + suffixe);
        LittleMarket_globales2.sounds[11] = chocoUtils.LoadResource<AudioClip>(dossier + "b_salami" + suffixe);
        LittleMarket_globales2.sounds[12] = chocoUtils.LoadResource<AudioClip>(dossier + "b_saucisse" + suffixe);
        LittleMarket_globales2.sounds[13] = chocoUtils.LoadResource<AudioClip>(dossier + "b_saucisson" + suffixe);
        LittleMarket_globales2.sounds[14] = chocoUtils.LoadResource<AudioClip>(dossier + "b_viande_hachee" + suffixe);
        LittleMarket_globales2.sounds[15] = chocoUtils.LoadResource<AudioClip>(dossier + "c_beurre" + suffixe);
        LittleMarket_globales2.sounds[16] = chocoUtils.LoadResource<AudioClip>(dossier + "c_brie" + suffixe);
        LittleMarket_globales2.sounds[17] = chocoUtils.LoadResource<AudioClip>(dossier + "c_buche_chevre" + suffixe);
        LittleMarket_globales2.sounds[18] = chocoUtils.LoadResource<AudioClip>(dossier + "c_camembert" + suffixe);
        LittleMarket_globales2.sounds[19] = chocoUtils.LoadResource<AudioClip>(dossier + "c_chevre_cendre" + suffixe);
        LittleMarket_globales2.sounds[20] = chocoUtils.LoadResource<AudioClip>(dossier + "c_creme" + suffixe);
        LittleMarket_globales2.sounds[21] = chocoUtils.LoadResource<AudioClip>(dossier + "c_edam" + suffixe);
        LittleMarket_globales2.sounds[22] = chocoUtils.LoadResource<AudioClip>(dossier + "c_emmental" + suffixe);
        LittleMarket_globales2.sounds[23] = chocoUtils.LoadResource<AudioClip>(dossier + "c_lait" + suffixe);
        LittleMarket_globales2.sounds[24] = chocoUtils.LoadResource<AudioClip>(dossier + "c_mimolette" + suffixe);
        LittleMarket_globales2.sounds[25] = chocoUtils.LoadResource<AudioClip>(dossier + "c_morbier" + suffixe);
        LittleMarket_globales2.sounds[26] = chocoUtils.LoadResource<AudioClip>(dossier + "c_oeuf" + suffixe);
        LittleMarket_globales2.sounds[27] = chocoUtils.LoadResource<AudioClip>(dossier + "c_rape" + suffixe);
        LittleMarket_globales2.sounds[28] = chocoUtils.LoadResource<AudioClip>(dossier + "c_roquefort" + suffixe);
        LittleMarket_globales2.sounds[29] = chocoUtils.LoadResource<AudioClip>(dossier + "c_yaourt" + suffixe);
        LittleMarket_globales2.sounds[30] = chocoUtils.LoadResource<AudioClip>(dossier + "GOODS_NEW_NEW_ITEM" + suffixe);
        LittleMarket_globales2.sounds[31] = chocoUtils.LoadResource<AudioClip>(dossier + "m_ananas" + suffixe);
        LittleMarket_globales2.sounds[32] = chocoUtils.LoadResource<AudioClip>(dossier + "m_banane" + suffixe);
        LittleMarket_globales2.sounds[33] = chocoUtils.LoadResource<AudioClip>(dossier + "m_carotte" + suffixe);
        LittleMarket_globales2.sounds[34] = chocoUtils.LoadResource<AudioClip>(dossier + "m_cerise" + suffixe);
        LittleMarket_globales2.sounds[35] = chocoUtils.LoadResource<AudioClip>(dossier + "m_fraise" + suffixe);
        LittleMarket_globales2.sounds[36] = chocoUtils.LoadResource<AudioClip>(dossier + "m_haricot_vert" + suffixe);
        LittleMarket_globales2.sounds[37] = chocoUtils.LoadResource<AudioClip>(dossier + "m_oignon" + suffixe);
        LittleMarket_globales2.sounds[38] = chocoUtils.LoadResource<AudioClip>(dossier + "m_orange" + suffixe);
        LittleMarket_globales2.sounds[39] = chocoUtils.LoadResource<AudioClip>(dossier + "m_pasteque" + suffixe);
        LittleMarket_globales2.sounds[40] = chocoUtils.LoadResource<AudioClip>(dossier + "m_patate" + suffixe);
        LittleMarket_globales2.sounds[41] = chocoUtils.LoadResource<AudioClip>(dossier + "m_poire" + suffixe);
        LittleMarket_globales2.sounds[42] = chocoUtils.LoadResource<AudioClip>(dossier + "m_poireau" + suffixe);
        LittleMarket_globales2.sounds[43] = chocoUtils.LoadResource<AudioClip>(dossier + "m_poivron" + suffixe);
        LittleMarket_globales2.sounds[44] = chocoUtils.LoadResource<AudioClip>(dossier + "m_pomme" + suffixe);
        LittleMarket_globales2.sounds[45] = chocoUtils.LoadResource<AudioClip>(dossier + "m_tomate" + suffixe);
        LittleMarket_globales2.sounds[46] = chocoUtils.LoadResource<AudioClip>(dossier + "p_cabillaud" + suffixe);
        LittleMarket_globales2.sounds[47] = chocoUtils.LoadResource<AudioClip>(dossier + "p_crabe" + suffixe);
        LittleMarket_globales2.sounds[48] = chocoUtils.LoadResource<AudioClip>(dossier + "p_crevette" + suffixe);
        LittleMarket_globales2.sounds[49] = chocoUtils.LoadResource<AudioClip>(dossier + "p_daurade" + suffixe);
        LittleMarket_globales2.sounds[50] = chocoUtils.LoadResource<AudioClip>(dossier + "p_homard" + suffixe);
        LittleMarket_globales2.sounds[51] = chocoUtils.LoadResource<AudioClip>(dossier + "p_huitre" + suffixe);
        LittleMarket_globales2.sounds[52] = chocoUtils.LoadResource<AudioClip>(dossier + "p_maquereau" + suffixe);
        LittleMarket_globales2.sounds[53] = chocoUtils.LoadResource<AudioClip>(dossier + "p_moule" + suffixe);
        LittleMarket_globales2.sounds[54] = chocoUtils.LoadResource<AudioClip>(dossier + "p_pieuvre" + suffixe);
        LittleMarket_globales2.sounds[55] = chocoUtils.LoadResource<AudioClip>(dossier + "p_rouget" + suffixe);
        LittleMarket_globales2.sounds[56] = chocoUtils.LoadResource<AudioClip>(dossier + "p_sardine" + suffixe);
        LittleMarket_globales2.sounds[57] = chocoUtils.LoadResource<AudioClip>(dossier + "p_saumon" + suffixe);
        LittleMarket_globales2.sounds[58] = chocoUtils.LoadResource<AudioClip>(dossier + "p_sole" + suffixe);
        LittleMarket_globales2.sounds[59] = chocoUtils.LoadResource<AudioClip>(dossier + "p_st_jacques" + suffixe);
        LittleMarket_globales2.sounds[60] = chocoUtils.LoadResource<AudioClip>(dossier + "p_thon" + suffixe);
        LittleMarket_globales2.sounds[61] = chocoUtils.LoadResource<AudioClip>(dossier + "SELLER_NEW_boucherie" + suffixe);
        LittleMarket_globales2.sounds[62] = chocoUtils.LoadResource<AudioClip>(dossier + "SELLER_NEW_ceremerie" + suffixe);
        LittleMarket_globales2.sounds[63] = chocoUtils.LoadResource<AudioClip>(dossier + "SELLER_NEW_poissonnerie" + suffixe);
        LittleMarket_globales2.sounds[64] = chocoUtils.LoadResource<AudioClip>(dossier + "SELLER_NEW_primeur" + suffixe);
    } // function Init_Loc_And_Sounds 

    /// <summary>
    /// Detaches obj_pelle from the item it was following, clears the checkpelle flag, and hands the
    /// object to Place_objet by name with the arguments 4, 4. Setting parent to null keeps its
    /// world position until Place_objet moves it.
    /// </summary>
    private void vire_la_pelle()
    {
        obj_pelle.transform.parent = null;
        LittleMarket_globales2.checkpelle = 0;
        LittleMarket_tools2.Place_objet(obj_pelle.name, 4, 4);
    } // function vire_la_pelle 

    /// <summary>
    /// Stall 1 handler, run each frame while state_game is 1. A press picks the first valid item
    /// whose collider the pointer ray hits. While the button stays down, the drag copy follows the
    /// pointer. On release the item goes onto the scale, is rejected because the scale already
    /// holds another item, or is dropped. In list modes an accepted item is followed by a weight
    /// check.
    /// </summary>
    private void Update_tab1()
    {
        // test is cleared every time the handler runs, before any early return.
        LittleMarket_globales2.test = 0;
        // While paying, viewing the list or after a weight match, the handler does nothing, so a
        // held item stays where it is until these flags clear.
        if (LittleMarket_globales2.fl_payer == 1)
        {
            return;
        }

        if (LittleMarket_globales2.liste == 1)
        {
            return;
        }

        if (LittleMarket_globales2.assez == 1)
        {
            return;
        }

        // variables
        RaycastHit  hit;
        Ray         ray;
        long        i;
        Vector3     position;
        GameObject  fruit;
        Vector3     localScale = new Vector3();

        // A press is looked for only when nothing is held. This stops a second item from being
        // picked before the first is released.
        if (mypickup == -1)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // fl_pickup is 0 while the press is being handled and set to 1 on release.
                LittleMarket_globales2.fl_pickup = 0;
                ray = LittleMarket_globales2.m_ViewCamera.ScreenPointToRay(Input.mousePosition);
                // The items are tested in index order and the loop breaks on the first hit. If
                // colliders overlap, the lower index wins. A negative items_valide_tab1 entry
                // makes that item impossible to pick.
                for (i = 0; i < 15; i++)
                {
                    if (LittleMarket_globales2.items_valide_tab1[i] < 0)
                    {
                        continue;
                    }

                    // Collider.Raycast tests only this one collider, so other objects in the scene
                    // cannot block the pick.
                    if (LittleMarket_globales2.items[i].GetComponent<Collider>().Raycast(ray, out hit, 100000000))
                    {
                        mypickup = i;
                        LittleMarket_globales2.pickitems[mypickup].SetActive(true);
                        // The checkpelle flag is looked up by a combined index, which here is just
                        // the item index: item 6 on stall 1 reads entry 6.
                        if (LittleMarket_tools2.checkpelle[i + ((LittleMarket_globales2.state_game - 1) * 15)] == 1)
                        {
                            LittleMarket_globales2.checkpelle = 1;
                            // The 0.05 offset is applied while the shovel is still under its old
                            // parent. Reparenting keeps its world position, and then only its
                            // local z is forced to 0.25 relative to the drag copy.
                            position = LittleMarket_globales2.pickitems[mypickup].transform.localPosition;
                            position.x += 0.05f;
                            position.y += 0.05f;
                            obj_pelle.transform.localPosition = position;
                            obj_pelle.transform.parent        = LittleMarket_globales2.pickitems[mypickup].transform;
                            position            = obj_pelle.transform.localPosition;
                            position.z          = 0.25f;
                            obj_pelle.transform.localPosition = position;
                        }
                        else
                        {
                            LittleMarket_globales2.checkpelle = 0;
                        }
                        // The drag copy jumps under the pointer on the same frame as the press,
                        // not one frame later.
                        SetPositionOfPickup(mypickup, Input.mousePosition.x, Input.mousePosition.y);
                        // The spoken clip uses the same combined index as checkpelle, so for stall
                        // 1 it is 0–14.
                        LittleMarket_tools2.Play_marchandise_id((int)i + ((LittleMarket_globales2.state_game - 1) * 15));
                        break;
                    }
                }
            }
        }
        else
        {
            // Holding the button falls through to the else branch, which moves the copy. Releasing
            // it decides where the item lands.
            if (Input.GetMouseButtonUp(0))
            {
                ray = LittleMarket_globales2.m_ViewCamera.ScreenPointToRay(Input.mousePosition);
                if (mypickup != -1)
                {
                    LittleMarket_globales2.fl_pickup = 1;
                    // A result of 1 from Test_Collision on sbalance means the item was dropped on
                    // the scale. Any other result takes the drop branch below.
                    if (LittleMarket_tools2.Test_Collision(LittleMarket_globales2.sbalance) == 1)
                    {
                        // The scale holds one kind of item. If balance is set and differs from the
                        // held item, the item is hidden and the release is ignored: there is no
                        // sound, no weight and no weight check.
                        if ((LittleMarket_globales2.balance != -1) && (LittleMarket_globales2.balance != mypickup))
                        {
                            LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                            mypickup = -1;
                            return;
                        }

                        // nb_fruits counts every accepted item, including those after the eighth
                        // that get no sprite.
                        LittleMarket_globales2.nb_fruits++;
                        // Only 8 items get a sprite on the scale. fruits runs from 1 to 8 after
                        // the increment, and from the ninth item on only the weight is added.
                        if (LittleMarket_globales2.fruits < 8)
                        {
                            LittleMarket_tools2.Play_sfx("sfx_go_scale");
                            LittleMarket_globales2.fruits++;
                            // GetTarget chooses the scale slot. targetbalance stores 5 values per
                            // slot, and this code reads value 2 as the scale and value 3 as the z
                            // rotation in degrees.
                            int    rang = LittleMarket_tools2.GetTarget();
                            if (LittleMarket_globales2.fruits == 0)
                            {
                                LittleMarket_globales2.balance = (int)mypickup;
                            }
                            localScale.x = LittleMarket_tools2.targetbalance[rang * 5 + 2];
                            localScale.y = localScale.x;
                            localScale.z = 0;
                            Vector3 eulerAngles = new Vector3();
                            eulerAngles.x = 0;
                            eulerAngles.y = 0;
                            eulerAngles.z = LittleMarket_tools2.targetbalance[rang * 5 + 3];
                            Quaternion quaternion = Quaternion.Euler(eulerAngles);
                            // x and y come from the marker posfruits<rang> in world space. They
                            // are set before parenting, and parenting then keeps that world
                            // position.
                            position.x = GameObject.Find("posfruits" + rang).transform.position.x;
                            position.y = GameObject.Find("posfruits" + rang).transform.position.y;
                            // The clone is made from the pick0<i> variant found in Awake, not from
                            // the drag copy itself.
                            fruit = Instantiate(LittleMarket_globales2.pickitems_sansombre[mypickup]);
                            fruit.GetComponent<LittleMarket_objetbalance>().id = rang;
                            // Each new sprite gets a slightly lower z: the first gets -14.06 and
                            // the eighth gets -14.13, so no two sprites share a depth.
                            position.z           = -14.05f - (LittleMarket_globales2.fruits / 100.0f);
                            fruit.transform.localPosition = position;
                            fruit.transform.localScale    = localScale;
                            fruit.transform.localRotation = quaternion;
                            // The sprite's name and a move flag of 0 go into strbalance at
                            // position fruits, so entries 1 to 8 match the sprites on the scale.
                            fruit.name                    = "fruits_" + rang;
                            fruit.transform.parent        = GameObject.Find("ancrage_fruits").transform;
                            LittleMarket_globales2.strbalance[LittleMarket_globales2.fruits].name = fruit.name;
                            LittleMarket_globales2.strbalance[LittleMarket_globales2.fruits].move = 0;
                            LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                            // The weight is added after the sprite is placed. The path for more
                            // than 8 items below does the same, so the total always includes every
                            // accepted item.
                            LittleMarket_tools2.Poids_en_plus(mypickup);
                            // mypickup is cleared before the shovel is detached, so the next frame
                            // can accept a new press.
                            mypickup = -1;
                            if (LittleMarket_globales2.checkpelle == 1)
                            {
                                vire_la_pelle();
                            }
                        }
                        else
                        {
                            LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                            LittleMarket_tools2.Poids_en_plus(mypickup);
                            mypickup = -1;
                            if (LittleMarket_globales2.checkpelle == 1)
                            {
                                vire_la_pelle();
                            }
                        }

                        // Only the list modes 1 and 2 check the weight after an item is added.
                        // Mode 0 never calls Verif_poids here.
                        switch (LittleMarket_globales2.Mode_Game)
                        {
                            case 1:
                            case 2:
                                if (Verif_poids(mypickup) == 1)
                                {
                                    // On a match assez is now 1, so this handler and Update return
                                    // early from the next frame on.
                                    return;
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Missing the scale plays the drop sound and hides the drag copy. No
                        // weight is added and nothing is placed.
                        LittleMarket_tools2.Play_sfx("sfx_drop_object");
                        LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                        mypickup = -1;
                        if (LittleMarket_globales2.checkpelle == 1)
                        {
                            vire_la_pelle();
                        }
                    }
                }
            }
            else
            {
                // While the button is held, the copy follows the pointer every frame.
                SetPositionOfPickup(mypickup, Input.mousePosition.x, Input.mousePosition.y);
            }
        }
    } // function Update_tab1 

    /// <summary>
    /// Same drag cycle as Update_tab1, for stall 2, run while state_game is 2. The press filter
    /// reads items_valide_tab2, and every combined index gets an offset of 15. Item 4, for example,
    /// reads checkpelle[19] and plays clip id 19.
    /// </summary>
    private void Update_tab2()
    {
        // test is cleared on every run here too, even when a flag below ends the frame.
        LittleMarket_globales2.test = 0;
        if (LittleMarket_globales2.fl_payer == 1)
        {
            return;
        }

        if (LittleMarket_globales2.liste == 1)
        {
            return;
        }

        if (LittleMarket_globales2.assez == 1)
        {
            return;
        }

        // variables
        RaycastHit  hit;
        Ray         ray;
        long        i;
        Vector3     position;
        GameObject  fruit;
        Vector3     localScale = new Vector3();

        if (mypickup == -1)
        {
            if (Input.GetMouseButtonDown(0))
            {
                LittleMarket_globales2.fl_pickup = 0;
                ray = LittleMarket_globales2.m_ViewCamera.ScreenPointToRay(Input.mousePosition);
                // The first valid hit in index order is taken. A negative entry in
                // items_valide_tab2 hides that item from picking.
                for (i = 0; i < 15; i++)
                {
                    if (LittleMarket_globales2.items_valide_tab2[i] < 0)
                    {
                        continue;
                    }

                    if (LittleMarket_globales2.items[i].GetComponent<Collider>().Raycast(ray, out hit, 100000000))
                    {
                        mypickup = i;
                        LittleMarket_globales2.pickitems[mypickup].SetActive(true);
                        // With state_game 2 the offset is 15, so the checkpelle index runs from 15
                        // to 29.
                        if (LittleMarket_tools2.checkpelle[i + ((LittleMarket_globales2.state_game - 1) * 15)] == 1)
                        {
                            LittleMarket_globales2.checkpelle = 1;
                            position = LittleMarket_globales2.pickitems[mypickup].transform.localPosition;
                            position.x += 0.05f;
                            position.y += 0.05f;
                            obj_pelle.transform.localPosition = position;
                            obj_pelle.transform.parent        = LittleMarket_globales2.pickitems[mypickup].transform;
                            position            = obj_pelle.transform.localPosition;
                            position.z          = 0.25f;
                            obj_pelle.transform.localPosition = position;
                        }
                        else
                        {
                            LittleMarket_globales2.checkpelle = 0;
                        }
                        SetPositionOfPickup(mypickup, Input.mousePosition.x, Input.mousePosition.y);
                        LittleMarket_tools2.Play_marchandise_id((int)i + ((LittleMarket_globales2.state_game - 1) * 15));
                        break;
                    }
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonUp(0))
            {
                ray = LittleMarket_globales2.m_ViewCamera.ScreenPointToRay(Input.mousePosition);
                if (mypickup != -1)
                {
                    LittleMarket_globales2.fl_pickup = 1;
                    if (LittleMarket_tools2.Test_Collision(LittleMarket_globales2.sbalance) == 1)
                    {
                        // A second kind of item cannot be added while the scale holds another one.
                        // It is hidden and nothing else happens.
                        if ((LittleMarket_globales2.balance != -1) && (LittleMarket_globales2.balance != mypickup))
                        {
                            LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                            mypickup = -1;
                            return;
                        }

                        LittleMarket_globales2.nb_fruits++;
                        // The limit of 8 sprites is the same as on stall 1. Items after the eighth
                        // add only weight.
                        if (LittleMarket_globales2.fruits < 8)
                        {
                            LittleMarket_tools2.Play_sfx("sfx_go_scale");
                            LittleMarket_globales2.fruits++;
                            int    rang = LittleMarket_tools2.GetTarget();
                            if (LittleMarket_globales2.fruits == 0)
                            {
                                LittleMarket_globales2.balance = (int)mypickup;
                            }
                            localScale.x = LittleMarket_tools2.targetbalance[rang * 5 + 2];
                            localScale.y = localScale.x;
                            localScale.z = 0;
                            Vector3 eulerAngles = new Vector3();
                            eulerAngles.x = 0;
                            eulerAngles.y = 0;
                            eulerAngles.z = LittleMarket_tools2.targetbalance[rang * 5 + 3];
                            Quaternion quaternion = Quaternion.Euler(eulerAngles);
                            position.x = GameObject.Find("posfruits" + rang).transform.position.x;
                            position.y = GameObject.Find("posfruits" + rang).transform.position.y;
                            fruit = Instantiate(LittleMarket_globales2.pickitems_sansombre[mypickup]);
                            fruit.GetComponent<LittleMarket_objetbalance>().id = rang;
                            // The depth formula is the same as on stall 1: the third sprite, for
                            // example, sits at -14.05 - 0.03 = -14.08.
                            position.z           = -14.05f - (LittleMarket_globales2.fruits / 100.0f);
                            fruit.transform.localPosition = position;
                            fruit.transform.localScale    = localScale;
                            fruit.transform.localRotation = quaternion;
                            fruit.name                    = "fruits_" + rang;
                            fruit.transform.parent        = GameObject.Find("ancrage_fruits").transform;
                            LittleMarket_globales2.strbalance[LittleMarket_globales2.fruits].name = fruit.name;
                            LittleMarket_globales2.strbalance[LittleMarket_globales2.fruits].move = 0;
                            LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                            LittleMarket_tools2.Poids_en_plus(mypickup);
                            mypickup = -1;
                            if (LittleMarket_globales2.checkpelle == 1)
                            {
                                vire_la_pelle();
                            }
                        }
                        else
                        {
                            LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                            LittleMarket_tools2.Poids_en_plus(mypickup);
                            mypickup = -1;
                            if (LittleMarket_globales2.checkpelle == 1)
                            {
                                vire_la_pelle();
                            }
                        }

                        // The weight check runs only in the list modes, as on stall 1.
                        switch (LittleMarket_globales2.Mode_Game)
                        {
                            case 1:
                            case 2:
                                if (Verif_poids(mypickup) == 1)
                                {
                                    return;
                                }
                                break;
                        }
                    }
                    else
                    {
                        // A release off the scale only hides the copy and plays the drop sound.
                        LittleMarket_tools2.Play_sfx("sfx_drop_object");
                        LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                        mypickup = -1;
                        if (LittleMarket_globales2.checkpelle == 1)
                        {
                            vire_la_pelle();
                        }
                    }
                }
            }
            else
            {
                SetPositionOfPickup(mypickup, Input.mousePosition.x, Input.mousePosition.y);
            }
        }
    } // function Update_tab2 

    /// <summary>
    /// Same drag cycle as Update_tab1, for stall 3, run while state_game is 3. Picks are filtered
    /// by items_valide_tab3, and combined indices are shifted by 30, so item 0 reads
    /// checkpelle[30].
    /// </summary>
    private void Update_tab3()
    {
        LittleMarket_globales2.test = 0;
        if (LittleMarket_globales2.fl_payer == 1)
        {
            return;
        }

        if (LittleMarket_globales2.liste == 1)
        {
            return;
        }

        if (LittleMarket_globales2.assez == 1)
        {
            return;
        }

        // variables
        RaycastHit  hit;
        Ray         ray;
        long        i;
        Vector3     position;
        GameObject  fruit;
        Vector3     localScale = new Vector3();

        if (mypickup == -1)
        {
            if (Input.GetMouseButtonDown(0))
            {
                LittleMarket_globales2.fl_pickup = 0;
                ray = LittleMarket_globales2.m_ViewCamera.ScreenPointToRay(Input.mousePosition);
                for (i = 0; i < 15; i++)
                {
                    // Items with a negative items_valide_tab3 entry cannot be picked.
                    if (LittleMarket_globales2.items_valide_tab3[i] < 0)
                    {
                        continue;
                    }

                    if (LittleMarket_globales2.items[i].GetComponent<Collider>().Raycast(ray, out hit, 100000000))
                    {
                        mypickup = i;
                        LittleMarket_globales2.pickitems[mypickup].SetActive(true);
                        // The checkpelle index here runs from 30 to 44, the block of stall 3.
                        if (LittleMarket_tools2.checkpelle[i + ((LittleMarket_globales2.state_game - 1) * 15)] == 1)
                        {
                            LittleMarket_globales2.checkpelle = 1;
                            position = LittleMarket_globales2.pickitems[mypickup].transform.localPosition;
                            position.x += 0.05f;
                            position.y += 0.05f;
                            obj_pelle.transform.localPosition = position;
                            obj_pelle.transform.parent        = LittleMarket_globales2.pickitems[mypickup].transform;
                            position            = obj_pelle.transform.localPosition;
                            position.z          = 0.25f;
                            obj_pelle.transform.localPosition = position;
                        }
                        else
                        {
                            LittleMarket_globales2.checkpelle = 0;
                        }
                        SetPositionOfPickup(mypickup, Input.mousePosition.x, Input.mousePosition.y);
                        // The spoken clip id uses the same block of 30 to 44.
                        LittleMarket_tools2.Play_marchandise_id((int)i + ((LittleMarket_globales2.state_game - 1) * 15));
                        break;
                    }
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonUp(0))
            {
                ray = LittleMarket_globales2.m_ViewCamera.ScreenPointToRay(Input.mousePosition);
                if (mypickup != -1)
                {
                    LittleMarket_globales2.fl_pickup = 1;
                    if (LittleMarket_tools2.Test_Collision(LittleMarket_globales2.sbalance) == 1)
                    {
                        // Releasing a different item onto an occupied scale hides it with no
                        // effect.
                        if ((LittleMarket_globales2.balance != -1) && (LittleMarket_globales2.balance != mypickup))
                        {
                            LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                            mypickup = -1;
                            return;
                        }

                        LittleMarket_globales2.nb_fruits++;
                        // As on the other stalls, at most 8 sprites are shown and later items add
                        // only weight.
                        if (LittleMarket_globales2.fruits < 8)
                        {
                            LittleMarket_tools2.Play_sfx("sfx_go_scale");
                            LittleMarket_globales2.fruits++;
                            int    rang = LittleMarket_tools2.GetTarget();
                            if (LittleMarket_globales2.fruits == 0)
                            {
                                LittleMarket_globales2.balance = (int)mypickup;
                            }
                            localScale.x = LittleMarket_tools2.targetbalance[rang * 5 + 2];
                            localScale.y = localScale.x;
                            localScale.z = 0;
                            Vector3 eulerAngles = new Vector3();
                            eulerAngles.x = 0;
                            eulerAngles.y = 0;
                            eulerAngles.z = LittleMarket_tools2.targetbalance[rang * 5 + 3];
                            Quaternion quaternion = Quaternion.Euler(eulerAngles);
                            position.x = GameObject.Find("posfruits" + rang).transform.position.x;
                            position.y = GameObject.Find("posfruits" + rang).transform.position.y;
                            fruit = Instantiate(LittleMarket_globales2.pickitems_sansombre[mypickup]);
                            fruit.GetComponent<LittleMarket_objetbalance>().id = rang;
                            // The fifth sprite, for example, gets z = -14.05 - 0.05 = -14.10.
                            position.z           = -14.05f - (LittleMarket_globales2.fruits / 100.0f);
                            fruit.transform.localPosition = position;
                            fruit.transform.localScale    = localScale;
                            fruit.transform.localRotation = quaternion;
                            fruit.name                    = "fruits_" + rang;
                            fruit.transform.parent        = GameObject.Find("ancrage_fruits").transform;
                            LittleMarket_globales2.strbalance[LittleMarket_globales2.fruits].name = fruit.name;
                            LittleMarket_globales2.strbalance[LittleMarket_globales2.fruits].move = 0;
                            LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                            LittleMarket_tools2.Poids_en_plus(mypickup);
                            mypickup = -1;
                            if (LittleMarket_globales2.checkpelle == 1)
                            {
                                vire_la_pelle();
                            }
                        }
                        else
                        {
                            LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                            LittleMarket_tools2.Poids_en_plus(mypickup);
                            mypickup = -1;
                            if (LittleMarket_globales2.checkpelle == 1)
                            {
                                vire_la_pelle();
                            }
                        }

                        // Only modes 1 and 2 check for a weight match.
                        switch (LittleMarket_globales2.Mode_Game)
                        {
                            case 1:
                            case 2:
                                if (Verif_poids(mypickup) == 1)
                                {
                                    return;
                                }
                                break;
                        }
                    }
                    else
                    {
                        LittleMarket_tools2.Play_sfx("sfx_drop_object");
                        LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                        mypickup = -1;
                        if (LittleMarket_globales2.checkpelle == 1)
                        {
                            vire_la_pelle();
                        }
                    }
                }
            }
            else
            {
                SetPositionOfPickup(mypickup, Input.mousePosition.x, Input.mousePosition.y);
            }
        }
    } // function Update_tab3 

    /// <summary>
    /// Same drag cycle as Update_tab1, for stall 4, run while state_game is 4. Picks are filtered
    /// by items_valide_tab4, and combined indices are shifted by 45, so item 14 reads
    /// checkpelle[59], the last of the 60 entries.
    /// </summary>
    private void Update_tab4()
    {
        LittleMarket_globales2.test = 0;
        if (LittleMarket_globales2.fl_payer == 1)
        {
            return;
        }

        if (LittleMarket_globales2.liste == 1)
        {
            return;
        }

        if (LittleMarket_globales2.assez == 1)
        {
            return;
        }

        // variables
        RaycastHit  hit;
        Ray         ray;
        long        i;
        Vector3     position;
        GameObject  fruit;
        Vector3     localScale = new Vector3();

        if (mypickup == -1)
        {
            if (Input.GetMouseButtonDown(0))
            {
                LittleMarket_globales2.fl_pickup = 0;
                ray = LittleMarket_globales2.m_ViewCamera.ScreenPointToRay(Input.mousePosition);
                for (i = 0; i < 15; i++)
                {
                    // Items with a negative items_valide_tab4 entry are skipped during the press.
                    if (LittleMarket_globales2.items_valide_tab4[i] < 0)
                    {
                        continue;
                    }

                    if (LittleMarket_globales2.items[i].GetComponent<Collider>().Raycast(ray, out hit, 100000000))
                    {
                        mypickup = i;
                        LittleMarket_globales2.pickitems[mypickup].SetActive(true);
                        // The checkpelle index here runs from 45 to 59.
                        if (LittleMarket_tools2.checkpelle[i + ((LittleMarket_globales2.state_game - 1) * 15)] == 1)
                        {
                            LittleMarket_globales2.checkpelle = 1;
                            position = LittleMarket_globales2.pickitems[mypickup].transform.localPosition;
                            position.x += 0.05f;
                            position.y += 0.05f;
                            obj_pelle.transform.localPosition = position;
                            obj_pelle.transform.parent        = LittleMarket_globales2.pickitems[mypickup].transform;
                            position            = obj_pelle.transform.localPosition;
                            position.z          = 0.25f;
                            obj_pelle.transform.localPosition = position;
                        }
                        else
                        {
                            LittleMarket_globales2.checkpelle = 0;
                        }
                        SetPositionOfPickup(mypickup, Input.mousePosition.x, Input.mousePosition.y);
                        LittleMarket_tools2.Play_marchandise_id((int)i + ((LittleMarket_globales2.state_game - 1) * 15));
                        break;
                    }
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonUp(0))
            {
                ray = LittleMarket_globales2.m_ViewCamera.ScreenPointToRay(Input.mousePosition);
                if (mypickup != -1)
                {
                    LittleMarket_globales2.fl_pickup = 1;
                    if (LittleMarket_tools2.Test_Collision(LittleMarket_globales2.sbalance) == 1)
                    {
                        // The one-kind rule of the scale also holds on this stall.
                        if ((LittleMarket_globales2.balance != -1) && (LittleMarket_globales2.balance != mypickup))
                        {
                            LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                            mypickup = -1;
                            return;
                        }

                        LittleMarket_globales2.nb_fruits++;
                        if (LittleMarket_globales2.fruits < 8)
                        {
                            LittleMarket_tools2.Play_sfx("sfx_go_scale");
                            LittleMarket_globales2.fruits++;
                            // The slot from GetTarget selects the marker, scale and rotation for
                            // the new sprite.
                            int    rang = LittleMarket_tools2.GetTarget();
                            if (LittleMarket_globales2.fruits == 0)
                            {
                                LittleMarket_globales2.balance = (int)mypickup;
                            }
                            localScale.x = LittleMarket_tools2.targetbalance[rang * 5 + 2];
                            localScale.y = localScale.x;
                            localScale.z = 0;
                            Vector3 eulerAngles = new Vector3();
                            eulerAngles.x = 0;
                            eulerAngles.y = 0;
                            eulerAngles.z = LittleMarket_tools2.targetbalance[rang * 5 + 3];
                            Quaternion quaternion = Quaternion.Euler(eulerAngles);
                            position.x = GameObject.Find("posfruits" + rang).transform.position.x;
                            position.y = GameObject.Find("posfruits" + rang).transform.position.y;
                            fruit = Instantiate(LittleMarket_globales2.pickitems_sansombre[mypickup]);
                            fruit.GetComponent<LittleMarket_objetbalance>().id = rang;
                            // The eighth and last sprite sits at -14.05 - 0.08 = -14.13.
                            position.z           = -14.05f - (LittleMarket_globales2.fruits / 100.0f);
                            fruit.transform.localPosition = position;
                            fruit.transform.localScale    = localScale;
                            fruit.transform.localRotation = quaternion;
                            fruit.name                    = "fruits_" + rang;
                            fruit.transform.parent        = GameObject.Find("ancrage_fruits").transform;
                            LittleMarket_globales2.strbalance[LittleMarket_globales2.fruits].name = fruit.name;
                            LittleMarket_globales2.strbalance[LittleMarket_globales2.fruits].move = 0;
                            LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                            LittleMarket_tools2.Poids_en_plus(mypickup);
                            mypickup = -1;
                            if (LittleMarket_globales2.checkpelle == 1)
                            {
                                vire_la_pelle();
                            }
                        }
                        else
                        {
                            LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                            LittleMarket_tools2.Poids_en_plus(mypickup);
                            mypickup = -1;
                            if (LittleMarket_globales2.checkpelle == 1)
                            {
                                vire_la_pelle();
                            }
                        }

                        // In the list modes a match freezes input through assez, as on the other
                        // stalls.
                        switch (LittleMarket_globales2.Mode_Game)
                        {
                            case 1:
                            case 2:
                                if (Verif_poids(mypickup) == 1)
                                {
                                    return;
                                }
                                break;
                        }
                    }
                    else
                    {
                        LittleMarket_tools2.Play_sfx("sfx_drop_object");
                        LittleMarket_globales2.pickitems[mypickup].SetActive(false);
                        mypickup = -1;
                        if (LittleMarket_globales2.checkpelle == 1)
                        {
                            vire_la_pelle();
                        }
                    }
                }
            }
            else
            {
                // The copy follows the pointer until the button is released.
                SetPositionOfPickup(mypickup, Input.mousePosition.x, Input.mousePosition.y);
            }
        }
    } // function Update_tab4 

    private void Init_Sounds()
    {
    } // function Init_Sounds 

    private void Print_debug()
    {
    } // function Print_debug 
}
