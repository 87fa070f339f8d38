/*
 * Provides GameObject helpers plus a tag translation layer. Tag names the game uses are mapped to
 * the engine's tags through two dictionaries, which are filled from semicolon-separated text
 * resources. The tag helpers look names up through these dictionaries and reload them first when a
 * PlayerPrefs flag asks for it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class chocoUtils
{

	/// <summary>
	/// Maps a game tag name to an engine tag, and s_TagReverseDictionary holds the opposite
	/// direction. Any key missing from them makes the lookups below throw KeyNotFoundException.
	/// </summary>
	static Dictionary<string, string> s_TagDictionary = new Dictionary<string,string>();
	static Dictionary<string, string> s_TagReverseDictionary = new Dictionary<string, string>();

	public static T  LoadResource<T> (string path) where T : Object
	{
		return Resources.Load<T> (path);
	}


	public static T GetRequiredComponent<T>(this GameObject go)where T:Component
	{
		var val = go.GetComponent<T> ();

		if(val == null){
			val = go.AddComponent<T> ();
		}

		return val;

	}

	public static GameObject FindInChildren(this GameObject go, string name, bool includeInactive = false)
	{
		// GetComponentsInChildren includes go itself, so go is returned when its own name matches.
		var res  = go.GetComponentsInChildren<Transform> (includeInactive).Where (x => x.gameObject.name == name).Select (x=>x.gameObject);
		return res.Count() != 0 ? res.First() : null;
	}
	
	public static GameObject[] FindInChildrenStartingWith(this GameObject go, string name, bool includeInactive = false)
	{
		var res  = go.GetComponentsInChildren<Transform> (includeInactive).Where (x => x.gameObject.name.StartsWith(name)).Select (x=>x.gameObject);
		// Returns null rather than an empty array when nothing matches.
		return res.Count() != 0 ? res.ToArray() : null;
	}

	public static void StartupTagManager()
	{
		TextAsset projectTags = LoadResource<TextAsset> ("projectTags");
		TextAsset chocoTags = Resources.Load<TextAsset>("chocoTags");

		// Without projectTags the dictionaries stay as they were, and they do not even gain the
		// Untagged entry.
		if (projectTags == null) {
			return;
		}

		// Definitive
		if (chocoTags != null) {
			// Entries pair by position among the non-empty project tags. For example,
			// "Player;;Enemy" with "TagA;TagB" maps Player to TagA and Enemy to TagB. An original
			// tag of Untagged still uses up its position.
			string [] tagList = projectTags.text.Split(';');
			string [] tagListOriginal = chocoTags.text.Split(';');

			int index = 0;
			foreach (var item in tagList){
				if(string.IsNullOrEmpty(item))
					continue;

				var t = tagListOriginal[index++];

				if(t=="Untagged")
					continue;

				s_TagDictionary[item] = t;
				s_TagReverseDictionary[t] = item;
			}
		}

		// Temporal
		else {
			string [] tagList = projectTags.text.Split(';');
			foreach (var item in tagList){
				if(string.IsNullOrEmpty(item))
					continue;

				if(item=="Untagged")
					continue;

				s_TagDictionary[item] = item;
				s_TagReverseDictionary[item] = item;
			}
		}
		s_TagReverseDictionary["Untagged"] = "Untagged";
		s_TagDictionary["Untagged"] = "Untagged";

	}

	public static void tagVerifier(){
		// Deleting the key makes each setting of the flag cause exactly one reload. Entries from
		// earlier loads stay unless they are overwritten.
		if(PlayerPrefs.HasKey("reloadtags")){
			PlayerPrefs.DeleteKey("reloadtags");
			StartupTagManager();
		}
	}
	public static GameObject FindWithTag(string tag){
		tagVerifier ();
		return GameObject.FindWithTag (s_TagDictionary[tag]);
	}
	public static GameObject FindGameObjectWithTag(string tag){
		tagVerifier ();
		return GameObject.FindGameObjectWithTag (s_TagDictionary[tag]);
	}
	
	public static GameObject[] FindGameObjectsWithTag(string tag){
		tagVerifier ();
		return GameObject.FindGameObjectsWithTag (s_TagDictionary[tag]);
	}

	public static string TAG(this GameObject go){
		tagVerifier ();
		return s_TagReverseDictionary[go.tag];
	}

	public static void SETTAG(this GameObject go , string t){
		tagVerifier ();
		go.tag = s_TagDictionary[t];
	}


	public static void ForceText(tk2dTextMesh mesh , string str)
	{
		mesh.text = str;
		// Setting maxChars to the string's length before Commit lets the full text be built.
		mesh.maxChars = str.Length;
		mesh.Commit ();
	}

	public static void LogEditor(string logMessage)
	{
	}

}
