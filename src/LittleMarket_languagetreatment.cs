/*
 * Chooses the game language and loads its text table. On first run the system language is used and
 * saved in PlayerPrefs; later runs use the saved value. The language name is mapped to a
 * LittleMarket_Constants2 id stored in LittleMarket_globales2.langue. ReloadTexts loads the
 * matching strings resource and the credits as line arrays. GetTextWithKey looks up key=value
 * lines in that array, so Awake, or a call to ReloadTexts, must run before any lookup.
 */
using UnityEngine;

using System;

using LitJson;

using MyProject.Common2;

public class LittleMarket_languagetreatment : MonoBehaviour 
{
	public static string myLanguage ;

	public static TextAsset mytexts;
	public static string[] myList;
	
	public static TextAsset mytexts_credits;
	public static string[] myList_credits;

	public static int id_langue = 0;

	/// <summary>
	/// A saved choice wins. Without one, system languages other than the six listed become English.
	/// </summary>
	void Awake () 
	{
		if ( PlayerPrefs.HasKey ("mylanguage") ) 
		{
			myLanguage = PlayerPrefs.GetString ("mylanguage");
		}
		else
		{
			switch ( Application.systemLanguage ) 
			{
				default :
					myLanguage = "English" ;
				break ;
				
				case SystemLanguage.French :
					myLanguage = "French" ;
				break ;
				
				case SystemLanguage.German : 
					myLanguage = "German" ;
				break ;
				
				case SystemLanguage.Spanish :
					myLanguage = "Spanish" ;
				break ;

				case SystemLanguage.Italian :
					myLanguage = "Italian" ;
				break ;

				case SystemLanguage.Dutch :
					myLanguage = "Dutch" ;
				break ;

				case SystemLanguage.Portuguese :
					myLanguage = "Portuguese" ;
				break ;
			}
			PlayerPrefs.SetString ( "mylanguage" , myLanguage ) ;
			LittleMarket_globales2.langue = id_langue ;
		}

		// Any name not listed, including one saved by hand in PlayerPrefs, maps to English.
		switch ( myLanguage )
		{
			default :
				id_langue = LittleMarket_Constants2.ENGLISH ;
			break ;
			
			case "French" :
				id_langue = LittleMarket_Constants2.FRANCAIS ;
			break ;
			
			case "German" : 
				id_langue = LittleMarket_Constants2.DEUTSCH ;
			break ;

			case "Spanish" :
				id_langue = LittleMarket_Constants2.ESPAGNOL ;
			break ;

			case "Italian" :
				id_langue = LittleMarket_Constants2.ITALIEN ;
			break ;

			case "Dutch" :
				id_langue = LittleMarket_Constants2.NEDERLANDS ;
			break ;

			case "Portuguese" :
				id_langue = LittleMarket_Constants2.PORTUGAIS ;
			break ;
		}
		
		LittleMarket_globales2.langue = id_langue ;

		ReloadTexts();
	}

	void Update () 
	{
	}

	public static void ReloadTexts()
	{
		// Each language not matched below keeps the English file.
		var langfile = "strings_en_little" ;

		
		if ( myLanguage == "French" )
		{
			langfile = "strings_fr_little" ;
		}
		if ( myLanguage == "German" )
		{
			langfile = "strings_de_little" ;
		}
		if ( myLanguage == "Spanish" )
		{
			langfile = "strings_es_little" ;
		}

		if ( myLanguage == "Portuguese" )
		{
			langfile = "strings_pt_little" ;
		}

		if ( myLanguage == "Italian" )
		{
			langfile = "strings_it_little" ;
		}

		if ( myLanguage == "Dutch" )
		{
			langfile = "strings_nl_little" ;
		}

		mytexts = chocoUtils.LoadResource<TextAsset>(langfile);
		
		// One table entry per line; GetTextWithKey searches these entries.
		myList= mytexts.text.Split('\n');
		mytexts_credits = chocoUtils.LoadResource<TextAsset>("credits");
		
		myList_credits= mytexts_credits.text.Split('\n');
	}

	public static string GetTextWithKey (  string key) 
	{

		int n = myList.Length;
		int size_p = key.Length;
		
		// Searches from the last line back, so a later duplicate key wins.
		while (n-- >0 ) 
		{
			if ( myList[n].StartsWith( key ) )
			{
				int pos = myList[n].IndexOf( '=');
				// The '=' must sit right after the key, so key PRICE does not match PRICE_TOTAL=…
				// (pos 11 > 5).
				if ( pos <= size_p )
				{
					string result = myList[n].Substring(pos+1);
					// A literal backslash-n in the file becomes a real line break.
					result = result.Replace ( "\\n" , "\n");
					return result;
				}
			}
		}

		// A missing key is logged and shown as ???.
		Debug.Log ( "Error In Languagefile : " + key ) ;
		return "???";
	}

}
