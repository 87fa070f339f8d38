/*
 * Holds the game's shared state as public static fields with starting values: counters and flags,
 * references to scene objects and tk2d sprites, fixed-size arrays for items, coins, lists and
 * check marks, prices, and audio. The class has no methods, so any code can read or write any
 * field directly and in any order, and nothing here checks the values. Because the fields are
 * static, they keep their values for the life of the app domain rather than resetting when a Unity
 * scene loads, so a value set in one scene is still there in the next.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using LitJson;

namespace MyProject.Common2 {
    public static class LittleMarket_globales2 {

        public static int premiere = 0;
		public static int derniere = 0;
		public static int libre = 0;
		public static int nb_delete = 0;
		public static int Flags = 0;
        public static Camera m_ViewCamera;

		/// <summary>
		/// Scene object references start as null, so reading a member through one before it is
		/// assigned throws a NullReferenceException.
		/// </summary>
		public static GameObject obj_fruits = null;
		public static GameObject obj_boucher = null;
		public static GameObject obj_poissonier = null;
		public static GameObject obj_fromager = null;
        public static GameObject obj_interface = null;

		/// <summary>
		/// Each tk2d sprite field is paired with a collection data field of the same suffix, and
		/// both start as null.
		/// </summary>
		public static tk2dSprite sprt_fruits = null;
		public static tk2dSpriteCollectionData data_fruits = null;

		public static tk2dSprite sprt_boucher = null;
		public static tk2dSpriteCollectionData data_boucher = null;

		public static tk2dSprite sprt_poissonier = null;
		public static tk2dSpriteCollectionData data_poissonier = null;

		public static tk2dSprite sprt_fromager = null;
		public static tk2dSpriteCollectionData data_fromager = null;

        public static tk2dSprite sprt_interface = null;
        public static tk2dSpriteCollectionData data_interface = null;

		/// <summary>
		/// The length of str comes from LittleMarket_Constants2.NB_STRS and is fixed once the class
		/// initializes. strbalance has nine slots, indices 0 to 8.
		/// </summary>
		public static LittleMarket_structures[] str = new LittleMarket_structures[LittleMarket_Constants2.NB_STRS];
		public static LittleMarket_structuresbalance[] strbalance = new LittleMarket_structuresbalance[9];
		public static int language = 0;
		public static string sbalance;
		public static int nb_obj_liste;
		public static int index_tri;

		/// <summary>
		/// Five parallel arrays of 60 slots each, so valid indices run from 0 to 59. The GameObject
		/// slots start null and the itemsindex slots start at 0.
		/// </summary>
		public static GameObject[] boxes = new GameObject[60];
		public static GameObject[] items = new GameObject[60];
		public static GameObject[] pickitems = new GameObject[60];
		public static GameObject[] pickitems_sansombre = new GameObject[60];
		public static long[] itemsindex = new long[60];

        public static GameObject TAB = null;
        public static GameObject MARCHAND = null;
        public static GameObject TIRETTE = null;
		public static int fl_payer = 0;

		/// <summary>
		/// Six arrays with five GameObject slots each, indices 0 to 4.
		/// </summary>
		public static GameObject[] p010 = new GameObject[5];
		public static GameObject[] p050 = new GameObject[5];
		public static GameObject[] p100 = new GameObject[5];
		public static GameObject[] p200 = new GameObject[5];
		public static GameObject[] p1000 = new GameObject[5];
		public static GameObject[] p2000 = new GameObject[5];

		/// <summary>
		/// These indices start at -1, which is not a valid array position, so indexing an array
		/// with one before it is raised throws an IndexOutOfRangeException.
		/// </summary>
		public static int indexp010 = -1;
		public static int indexp050 = -1;
		public static int indexp1 = -1;
		public static int indexp2 = -1;
		public static int indexp10 = -1;
		public static int indexp20 = -1;

		public static int state_game = 0;		//0=start
		public static int fruits = -1;
		public static int move_sprites = 0;
		public static long poidsgrammes = 0;
		public static long poidskilos = 0;

		public static int balance = -1;
		public static int fl_test = 0;
		public static int panier = 0;

		public static int liste_easy = 0;
		public static int liste_hard = 0;
		public static int liste = 0;
		/// <summary>
		/// Two arrays of 20 weights each, with every entry starting at 0.
		/// </summary>
		public static long[] liste_poids_easy = new long[20];
		public static long[] liste_poids_hard = new long[20];
		public static int fl_pickup = 0;
		public static int[] buffer_delete = new int[100];

		public static int pick = 0;
		public static int nb_fruits = 0;

		public static int id = 0;

		/// <summary>
		/// Three arrays of 64 slots, matching the 64 rows of xy_croix. Row i of xy_croix holds two
		/// floats, at [i,0] and [i,1].
		/// </summary>
		public static int[] buffer_tri = new int[64];
		public static GameObject[] tri_objs = new GameObject[64];
		public static GameObject[] src_objs = new GameObject[64];
		public static float[,] xy_croix = new float[64,2];

		public static int test = 0;
		public static int test_monnaie = 0;
		public static int gagne = 0;

		public static int fl_porte_monnaie = 0;
		public static int nb_Items_tab1 = 0;
		public static int nb_Items_tab2 = 0;
		public static int nb_Items_tab3 = 0;
		public static int nb_Items_tab4 = 0;
		/// <summary>
		/// Four rows of 16 colors, matching the four entries of valide_marchands. Each entry starts
		/// as the default Color, with all components 0.
		/// </summary>
		public static Color[,] color_marchants = new Color[4,16];

		public static int assez = 0;
		public static int nb_items_valide_tab1 = 0;
		public static int nb_items_valide_tab2 = 0;
		public static int nb_items_valide_tab3 = 0;
		public static int nb_items_valide_tab4 = 0;

		public static int force_payer = 0;

		public static int flag_routines = -1;

		/// <summary>
		/// Prices are floats, so a sum such as 0.1f + 0.2f is not exactly 0.3f in binary floating
		/// point.
		/// </summary>
		public static float totaldollars = 0;
		public static float prix_marchandises = 0;
		public static float prix_marchandises_prevu = 0;
		public static float prix_liste = 0;
		public static float prix_a_payer = 0;
		public static float prix_a_payer_prevu = 0;

		/// <summary>
		/// Fifteen slots, the same length as buffer_random_range and the coche arrays.
		/// </summary>
		public static int[] buffer_random = new int[15];

		/// <summary>
		/// Four arrays of 60 entries, the same length as the items and buffer_items arrays.
		/// </summary>
		public static int[] items_valide_tab1 = new int[60];
		public static int[] items_valide_tab2 = new int[60];
		public static int[] items_valide_tab3 = new int[60];
		public static int[] items_valide_tab4 = new int[60];

		public static int Mode_Game = 0;
		/// <summary>
		/// Every one of the four entries starts at 1.
		/// </summary>
		public static int[] valide_marchands = new int[]{1,1,1,1};
		public static AudioSource audio_Musique = new AudioSource();
		public static AudioSource audio_Sounds = new AudioSource();
		public static AudioSource audio_Sfx = new AudioSource();

		/// <summary>
		/// These arrays are null until assigned, and their length is not set here.
		/// </summary>
		public static UnityEngine.Object[] musiques;
		public static UnityEngine.Object[] sounds;
		public static UnityEngine.Object[] sfxs;

		public static AudioClip musique = null;
		public static AudioClip sound = null;
		public static AudioClip sfx = null;

		public static int a_trouver = 0;

		public static GameObject[] obj_id = new GameObject[60];
		public static int[] buffer_random_range = new int[15];

		public static int[] buffer_items_tab1 = new int[60];
		public static int[] buffer_items_tab2 = new int[60];
		public static int[] buffer_items_tab3 = new int[60];
		public static int[] buffer_items_tab4 = new int[60];

		public static int checkpelle = 0;
		public static int nbliste = 5;
		public static int index_liste = 0;
		public static int index_liste_hard = 0;

		/// <summary>
		/// Four arrays of 15 entries, with every entry starting at 0.
		/// </summary>
		public static long[] coche_tab1 = new long[15];
		public static long[] coche_tab2 = new long[15];
		public static long[] coche_tab3 = new long[15];
		public static long[] coche_tab4 = new long[15];

		public static long[] tb_id = new long[60];
		/// <summary>
		/// Every one of the 15 entries starts at -1, unlike the coche_tab arrays, which start at 0.
		/// </summary>
		public static long[] stocke_coche_tab1 = new long[]{-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1};
		public static long[] stocke_coche_tab2 = new long[]{-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1};
		public static long[] stocke_coche_tab3 = new long[]{-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1};
		public static long[] stocke_coche_tab4 = new long[]{-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1};

		public static int index_coche_tab1 = 0;
		public static int index_coche_tab2 = 0;
		public static int index_coche_tab3 = 0;
		public static int index_coche_tab4 = 0;

		public static int nextlevel = 0;
		public static int move = 0;

		public static int state_tirette_menu = 0;
		public static int caisse = 0;
		public static int musique_on_off = 0;
		public static int old_musique_on_off = 0;
        /// <summary>
        /// Starts as string.Empty rather than null, so reading its Length returns 0 without
        /// throwing.
        /// </summary>
        public static string name_player = string.Empty;
		public static int id_aide = 0;
		public static int credits_en_cours = 0;
		public static int credits_fini = 0;
		public static int options = 0;

		public static int force_lister = 0;

		public static int full = 0;

		public static int popup = 0;
		/// <summary>
		/// Starts at -1, while most of the neighboring flags start at 0.
		/// </summary>
		public static int oui_non = -1;
		public static int fini_payer = 0;

		public static bool unite = false;

		public static int un_autre = 0;
		public static int index_unloker = 0;
		public static int avatar = 0;
		public static int langue = 0;
    }
}
