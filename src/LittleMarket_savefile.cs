/*
 * Saves and restores player progress in PlayerPrefs, copying fields of LittleMarket_globales2 one
 * key at a time. Save writes 12 scalar keys plus eight arrays of 60 entries each, 492 keys in all,
 * and then resets three session flags. Load reads the same keys back, but only when the
 * "id_player" key exists.
 */
using UnityEngine;
using LitJson;

public class LittleMarket_savefile : MonoBehaviour {
	public static void Save()
	{
		PlayerPrefs.SetInt("id_player",   		MyProject.Common2.LittleMarket_globales2.avatar);
		PlayerPrefs.SetString ("name_player", 	MyProject.Common2.LittleMarket_globales2.name_player);
		PlayerPrefs.SetInt("nb_Items_tab1", 	MyProject.Common2.LittleMarket_globales2.nb_Items_tab1);
		PlayerPrefs.SetInt("nb_Items_tab2", 	MyProject.Common2.LittleMarket_globales2.nb_Items_tab2);
		PlayerPrefs.SetInt("nb_Items_tab3", 	MyProject.Common2.LittleMarket_globales2.nb_Items_tab3);
		PlayerPrefs.SetInt("nb_Items_tab4", 	MyProject.Common2.LittleMarket_globales2.nb_Items_tab4);
		// Only indexes 1 to 3 of valide_marchands are stored; index 0 is neither saved nor loaded.
		PlayerPrefs.SetInt("valide_marchands1", MyProject.Common2.LittleMarket_globales2.valide_marchands[1]);
		PlayerPrefs.SetInt("valide_marchands2", MyProject.Common2.LittleMarket_globales2.valide_marchands[2]);
		PlayerPrefs.SetInt("valide_marchands3", MyProject.Common2.LittleMarket_globales2.valide_marchands[3]);
		PlayerPrefs.SetInt("index_unloker",     MyProject.Common2.LittleMarket_globales2.index_unloker);
		PlayerPrefs.SetInt("index_liste",     	MyProject.Common2.LittleMarket_globales2.index_liste);
		PlayerPrefs.SetInt("index_liste_hard",  MyProject.Common2.LittleMarket_globales2.index_liste_hard);

		// Each array entry gets its own key, made of the array name followed by the index, so
		// entry 7 of items_valide_tab1 becomes "items_valide_tab17". All eight loops expect arrays
		// of at least 60 entries.
		long i;
		for(i = 0; i < 60; i++)
		{
			PlayerPrefs.SetInt("items_valide_tab1" + i, MyProject.Common2.LittleMarket_globales2.items_valide_tab1[i]);
		}
		for(i = 0; i < 60; i++)
		{
			PlayerPrefs.SetInt("items_valide_tab2" + i, MyProject.Common2.LittleMarket_globales2.items_valide_tab2[i]);
		}
		for(i = 0; i < 60; i++)
		{
			PlayerPrefs.SetInt("items_valide_tab3" + i, MyProject.Common2.LittleMarket_globales2.items_valide_tab3[i]);
		}
		for(i = 0; i < 60; i++)
		{
			PlayerPrefs.SetInt("items_valide_tab4" + i, MyProject.Common2.LittleMarket_globales2.items_valide_tab4[i]);
		}
		for(i = 0; i < 60; i++)
		{
			PlayerPrefs.SetInt("buffer_items_tab1" + i, MyProject.Common2.LittleMarket_globales2.buffer_items_tab1[i]);
		}
		for(i = 0; i < 60; i++)
		{
			PlayerPrefs.SetInt("buffer_items_tab2" + i, MyProject.Common2.LittleMarket_globales2.buffer_items_tab2[i]);
		}
		for(i = 0; i < 60; i++)
		{
			PlayerPrefs.SetInt("buffer_items_tab3" + i, MyProject.Common2.LittleMarket_globales2.buffer_items_tab3[i]);
		}
		for(i = 0; i < 60; i++)
		{
			PlayerPrefs.SetInt("buffer_items_tab4" + i, MyProject.Common2.LittleMarket_globales2.buffer_items_tab4[i]);
		}

		// These resets run after the writes, so every Save call also clears liste, move and assez
		// and calls clear_toto, though none of them is stored.
		MyProject.Common2.LittleMarket_globales2.liste = 0;
		MyProject.Common2.LittleMarket_globales2.move = 0;
		MyProject.Common2.LittleMarket_globales2.assez = 0;
		LittleMarket_tools2.clear_toto();
	}
	
	public static void Load()
	{
		// id_player is the only key checked. Without it, Load sets the default avatar 2 and the
		// default name and returns, leaving the counts and arrays as they were. With it, any other
		// key that is missing reads as the PlayerPrefs default.
		if(!PlayerPrefs.HasKey("id_player"))
		{
			MyProject.Common2.LittleMarket_globales2.avatar = 2;
			MyProject.Common2.LittleMarket_globales2.name_player = "Emma";
			return;
		}

		MyProject.Common2.LittleMarket_globales2.avatar = PlayerPrefs.GetInt("id_player");
		MyProject.Common2.LittleMarket_globales2.name_player = PlayerPrefs.GetString("name_player");
	
		MyProject.Common2.LittleMarket_globales2.nb_Items_tab1 = PlayerPrefs.GetInt("nb_Items_tab1");
		MyProject.Common2.LittleMarket_globales2.nb_Items_tab2 = PlayerPrefs.GetInt("nb_Items_tab2");
		MyProject.Common2.LittleMarket_globales2.nb_Items_tab3 = PlayerPrefs.GetInt("nb_Items_tab3");
		MyProject.Common2.LittleMarket_globales2.nb_Items_tab4 = PlayerPrefs.GetInt("nb_Items_tab4");


		MyProject.Common2.LittleMarket_globales2.valide_marchands[1] = PlayerPrefs.GetInt("valide_marchands1");
		MyProject.Common2.LittleMarket_globales2.valide_marchands[2] = PlayerPrefs.GetInt("valide_marchands2");
		MyProject.Common2.LittleMarket_globales2.valide_marchands[3] = PlayerPrefs.GetInt("valide_marchands3");
		
		MyProject.Common2.LittleMarket_globales2.index_unloker = PlayerPrefs.GetInt("index_unloker");
		
		MyProject.Common2.LittleMarket_globales2.index_liste = PlayerPrefs.GetInt("index_liste");
		MyProject.Common2.LittleMarket_globales2.index_liste_hard = PlayerPrefs.GetInt("index_liste_hard");
		
		
		long i;
		// Reads back with the same name-plus-index keys Save writes, 60 per array.
		for(i = 0; i < 60; i++)
		{
			MyProject.Common2.LittleMarket_globales2.items_valide_tab1[i] = PlayerPrefs.GetInt("items_valide_tab1" + i);
		}
		for(i = 0; i < 60; i++)
		{
			MyProject.Common2.LittleMarket_globales2.items_valide_tab2[i] = PlayerPrefs.GetInt("items_valide_tab2" + i);
		}
		for(i = 0; i < 60; i++)
		{
			MyProject.Common2.LittleMarket_globales2.items_valide_tab3[i] = PlayerPrefs.GetInt("items_valide_tab3" + i);
		}
		for(i = 0; i < 60; i++)
		{
			MyProject.Common2.LittleMarket_globales2.items_valide_tab4[i] = PlayerPrefs.GetInt("items_valide_tab4" + i);
		}
		for(i = 0; i < 60; i++)
		{
			MyProject.Common2.LittleMarket_globales2.buffer_items_tab1[i] = PlayerPrefs.GetInt("buffer_items_tab1" + i);
		}
		for(i = 0; i < 60; i++)
		{
			MyProject.Common2.LittleMarket_globales2.buffer_items_tab2[i] = PlayerPrefs.GetInt("buffer_items_tab2" + i);
		}
		for(i = 0; i < 60; i++)
		{
			MyProject.Common2.LittleMarket_globales2.buffer_items_tab3[i] = PlayerPrefs.GetInt("buffer_items_tab3" + i);
		}
		for(i = 0; i < 60; i++)
		{
			MyProject.Common2.LittleMarket_globales2.buffer_items_tab4[i] = PlayerPrefs.GetInt("buffer_items_tab4" + i);
		}
	}
}
