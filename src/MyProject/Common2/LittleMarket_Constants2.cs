/*
 * Holds compile-time constants: a truncated PI, language codes, a contiguous run of integer ids in
 * four blocks of fifteen, four vendor ids after them, an end-of-list marker and four colour codes.
 */
using UnityEngine;

namespace MyProject.Common2 {
	// Constantes du programme
	public static class LittleMarket_Constants2 {
		/// <summary>
		/// 3.14159 differs from Math.PI in the sixth decimal, so results computed with the two do
		/// not match exactly.
		/// </summary>
		public const double PI = 3.14159;
		public const int NB_FILES=50;
		public const int NB_STRS=100;		
		public const float BOXWIDTH = 0.44f;
		public const float BOXSHIFT = 0.18f;
		
		/// <summary>
		/// Language codes here put ENGLISH at 0, while eCHOCO_LANGUAGE puts FR at 0, so convert
		/// between them by name, never by cast.
		/// </summary>
		public const int ENGLISH=0;
		/// <summary>
		/// For example, FRANCAIS is 1, but (eCHOCO_LANGUAGE)1 is EN.
		/// </summary>
		public const int FRANCAIS=1;
		public const int DEUTSCH=2;
		public const int NEDERLANDS=3;
		public const int ESPAGNOL=4;
		public const int PORTUGAIS=5;
		public const int ITALIEN=6;
		public const int AMERICAIN=7;
		  		           
		// data ... TOUFRUITS
		public const int m_pomme=0;
		/// <summary>
		/// Each id is the previous one plus one: the first block runs 0..14, the second 15..29, the
		/// third 30..44 and the fourth 45..59. Inserting a constant renumbers every later one,
		/// vendors included.
		/// </summary>
		public const int m_poireau=m_pomme+1;
		public const int m_banane=m_poireau+1;
		public const int m_poire=m_banane+1;
		public const int m_carotte=m_poire+1;
		public const int m_oignon=m_carotte+1;
		public const int m_orange=m_oignon+1;
		public const int m_patate=m_orange+1;
		public const int m_cerise=m_patate+1;
		public const int m_pasteque=m_cerise+1;
		public const int m_fraise=m_pasteque+1;
		public const int m_tomate=m_fraise+1;
		public const int m_haricot_vert=m_tomate+1;		
		public const int m_ananas=m_haricot_vert+1;
		public const int m_poivron=m_ananas+1;
							
		// data ... MAISON DE LA VIANDE
		public const int b_viande_hachee=m_poivron+1;
		public const int b_jambon_blanc=b_viande_hachee+1;
		public const int b_jambon_cru=b_jambon_blanc+1;
		public const int b_saucisse=b_jambon_cru+1;
		public const int b_escaloppe=b_saucisse+1;
		public const int b_lard=b_escaloppe+1;
		public const int b_saucisson=b_lard+1;
		public const int b_cote_boeuf=b_saucisson+1;
		public const int b_roti_boeuf=b_cote_boeuf+1;
		public const int b_poulet=b_roti_boeuf+1;
		public const int b_bifteck=b_poulet+1;
		public const int b_salami=b_bifteck+1;
		public const int b_cote_agneau=b_salami+1;
		public const int b_boudin=b_cote_agneau+1;
		public const int b_roti_veau=b_boudin+1;
		
		// data ... POISSONNERIE
		public const int p_sole=b_roti_veau+1;
		public const int p_thon=p_sole+1;
		public const int p_cabillaud=p_thon+1;
		public const int p_crabe=p_cabillaud+1;
		public const int p_daurade=p_crabe+1;
		public const int p_crevette=p_daurade+1;
		public const int p_moule=p_crevette+1;
		public const int p_homard=p_moule+1;
		public const int p_rouget=p_homard+1;
		public const int p_st_jacques=p_rouget+1;
		public const int p_saumon=p_st_jacques+1;
		public const int p_huitre=p_saumon+1;
		public const int p_maquereau=p_huitre+1;
		public const int p_pieuvre=p_maquereau+1;
		public const int p_sardine=p_pieuvre+1;

		// data ... CRÉMERIE
		public const int c_oeuf=p_sardine+1;
		public const int c_beurre=c_oeuf+1;
		public const int c_creme=c_beurre+1;
		public const int c_yaourt=c_creme+1;
		public const int c_mimolette=c_yaourt+1;
		public const int c_chevre_cendre=c_mimolette+1;
		public const int c_lait=c_chevre_cendre+1;
		public const int c_roquefort=c_lait+1;
		public const int c_morbier=c_roquefort+1;
		public const int c_camembert=c_morbier+1;
		public const int c_rape=c_camembert+1;
		public const int c_buche_chevre=c_rape+1;
		public const int c_brie=c_buche_chevre+1;
		public const int c_edam=c_brie+1;
		public const int c_emmental=c_edam+1;
		
		/// <summary>
		/// Vendor ids are 60..63 in the order b, p, v, c, which does not follow the order of the
		/// data blocks above (m, b, p, c).
		/// </summary>
		public const int b_vendor=c_emmental+1; 
		public const int p_vendor=b_vendor+1;
		public const int v_vendor=p_vendor+1;
		public const int c_vendor=v_vendor+1;
				
		/// <summary>
		/// -1 lies below every id (0..63), so it can end a list without colliding with an item.
		/// </summary>
		public const int endgamelist=-1;
		
		/// <summary>
		/// Colour codes run 0..3 and overlap the item ids, so a bare int does not say which kind it
		/// is.
		/// </summary>
		public const int VERT = 0;	
		public const int BLEU = 1;	
		public const int JAUNE = 2;	
		public const int ROUGE = 3;		

	} //endof-LittleMarket_Constants2
	
}//endof-MyProject.Common2
