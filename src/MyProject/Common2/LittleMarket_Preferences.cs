using UnityEngine;
using MyProject.Common2;

namespace MyProject.Common2 {
	// Paramètres
	/// <summary>
	/// Being a struct, each entry is copied on assignment; changes to a copy must be written back
	/// where it came from.
	/// </summary>
	public struct LittleMarket_structures {
	  
	 public int id;
	 public int del; 
	 public string Name;
	 public string sub_name;
	 public GameObject obj;
	 public Vector3 org;
	 public Vector3 target;
	 public int commande;
	 public float vitesse;
	 public float smooth;
	 public float prix;
	 public Vector3 scale;
	 public Vector3 scale_target;
	 public Vector3 current_scale;
	 public Vector3 rotate;
	 public int fl_scale;
	 public int str;
	 public long poidskilos;
	 public long poidsgrammes;
	 public bool unite;
	 public int avant;
	 public int apres;
	 
	} //endof-LittleMarket_structures
	
	public struct LittleMarket_structuresbalance {
		
	public int move; 
	public string name;
	 
	} //endof-LittleMarket_structuresbalance
	
}//endof-MyProject.Common2	
