/*
 * Opens the fourth stall tab when its own collider is clicked. Update first checks the click
 * against several flags shared in LittleMarket_globales2. If merchant 3 is not valid, it shows a
 * fading bubble with a locked message. Otherwise it slides the previously open tab out and "tab4"
 * in, and lays out the stall. Init_Etal or Init_Etal_liste resets fifteen crates and items, gives
 * them sprites from parallel name tables, and starts one MoveCasier per crate and one MoveBox per
 * item. These ease the crates and items into the slot grid in targetpositions. Flags is set to 1
 * on opening, and the crate or item coroutine whose index equals nb_Items_tab4 - 1 sets it back to
 * 0.
 */
using System.Collections;
using UnityEngine;

public class LittleMarket_tab4 : MonoBehaviour
{
  public Camera m_ViewCamera;
  /// <summary>
  /// Filled by the Raycast out parameter in Update, together with ray.
  /// </summary>
  public RaycastHit hitInfo;
  public Ray ray;
  /// <summary>
  /// Fifteen (x, y) slot pairs, five per row over three rows: slot k is read at [2k] and [2k + 1].
  /// For example, slot 6 is (-0.449, -0.44), and the movers add 0.18 to y, giving -0.26.
  /// </summary>
  private static float[] targetpositions = new float[30]
  {
    0f,
    0.027999997f,
    -0.449f,
    0.027999997f,
    0.898f,
    0.027999997f,
    0.449f,
    0.027999997f,
    -0.898f,
    0.027999997f,
    0f,
    -0.44f,
    -0.449f,
    -0.44f,
    0.898f,
    -0.44f,
    0.449f,
    -0.44f,
    -0.898f,
    -0.44f,
    0f,
    -0.908f,
    -0.449f,
    -0.908f,
    0.898f,
    -0.908f,
    0.449f,
    -0.908f,
    -0.898f,
    -0.908f
  };
  /// <summary>
  /// Sprite names for the fifteen stall items; entry i matches entry i of buffer_names_pick, which
  /// carries the same name with a trailing "p".
  /// </summary>
  private static string[] buffer_names = new string[15]
  {
    "c_oeuf",
    "c_beurre",
    "c_creme",
    "c_yaourt",
    "c_mimolette",
    "c_chevre_cendre",
    "c_lait",
    "c_roquefort",
    "c_morbier",
    "c_camembert",
    "c_rape",
    "c_buche_chevre",
    "c_brie",
    "c_edam",
    "c_emmental"
  };
  private static string[] buffer_names_pick = new string[15]
  {
    "c_oeufp",
    "c_beurrep",
    "c_cremep",
    "c_yaourtp",
    "c_mimolettep",
    "c_chevre_cendrep",
    "c_laitp",
    "c_roquefortp",
    "c_morbierp",
    "c_camembertp",
    "c_rapep",
    "c_buche_chevrep",
    "c_briep",
    "c_edamp",
    "c_emmentalp"
  };

  public LittleMarket_tab4()
  {
  }

  private void Start()
  {
    // Update and the other tab scripts reach the camera through this shared field, not through
    // m_ViewCamera.
    MyProject.Common2.LittleMarket_globales2.m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
  }

  private void Update()
  {
    // The text is looked up every frame, before the guards, although it is only used in the locked
    // branch.
    string message = LittleMarket_languagetreatment.GetTextWithKey("SELLER_locked");
    // A click is ignored while any of these shared flags is 1. Flags is set to 1 below while the
    // opening animates, so repeated clicks cannot start it twice.
    if (MyProject.Common2.LittleMarket_globales2.fl_payer == 1 || MyProject.Common2.LittleMarket_globales2.Flags == 1 || (MyProject.Common2.LittleMarket_globales2.liste == 1 || MyProject.Common2.LittleMarket_globales2.fl_pickup == 1) || (MyProject.Common2.LittleMarket_globales2.assez == 1 || MyProject.Common2.LittleMarket_globales2.popup == 1))
      return;
    // Scales the slide speed to the frame time: at 60 fps coef is 1, so the speed passed on is 16.
    float coef = Time.deltaTime * 60f;
    if (!Input.GetMouseButtonUp(0))
      return;
    this.ray = MyProject.Common2.LittleMarket_globales2.m_ViewCamera.ScreenPointToRay(Input.mousePosition);
    // Only rays that hit this object's own collider count, up to a distance of 1e8.
    if (!this.GetComponent<Collider>().Raycast(this.ray, out this.hitInfo, 1E+08f))
      return;
    // A zero entry for merchant 3 keeps the tab closed and shows the locked message for 2 seconds
    // before it fades.
    if (MyProject.Common2.LittleMarket_globales2.valide_marchands[3] == 0)
    {
      this.StartCoroutine(this.Bulle_on(message, 2));
      LittleMarket_tools2.Play_sfx("sfx_right_change");
    }
    else
    {
      LittleMarket_tools2.Play_sfx("sfx_welcom");
      MyProject.Common2.LittleMarket_globales2.Flags = 1;
      // MoveTab2 must be started before MoveTab. StartCoroutine runs each routine up to its first
      // yield, so MoveTab2 reads the previously open tab before MoveTab overwrites TAB with this
      // one. An open tab4 stays.
      if (MyProject.Common2.LittleMarket_globales2.TAB != null && MyProject.Common2.LittleMarket_globales2.TAB != this.gameObject)
        this.StartCoroutine("MoveTab2");
      if (MyProject.Common2.LittleMarket_globales2.TAB != this.gameObject)
        this.StartCoroutine("MoveTab");
      // An old merchant sprite is moved by -1.6 only when MARCHAND is set; the new "marchand2" is
      // always moved by +1.5.
      if (MyProject.Common2.LittleMarket_globales2.MARCHAND != null)
        this.StartCoroutine(LittleMarket_tools2.MoveSprite_relatif_old_marchands("marchand2", -1.6f, 0.0f, 16f * coef));
      this.StartCoroutine(LittleMarket_tools2.MoveSprite_relatif_marchands("marchand2", 1.5f, 0.0f, 16f * coef));
      // Fixed placement before the relative move of 1.65.
      LittleMarket_tools2.Place_objet("tirette_balance", -0.928f, -0.141f);
      this.StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("tirette_balance", 1.65f, 0.0f, 16f * coef));
      // Mode_Game 0 lays out the stall without the list panels; any other value first hides all
      // fifteen validation panels.
      if (MyProject.Common2.LittleMarket_globales2.Mode_Game == 0)
        this.Init_Etal();
      else
        this.Init_Etal_liste();
      LittleMarket_tools2.Clear_marchandises();
      LittleMarket_tools2.Clear_poids();
      LittleMarket_tools2.Place_objet("payer", -1.035f, -0.073f);
      // Records this tab as current, with "balance2" as the scale in use.
      MyProject.Common2.LittleMarket_globales2.state_game = 4;
      MyProject.Common2.LittleMarket_globales2.sbalance = "balance2";
    }
  }

  /// <summary>
  /// The loop resets all fifteen crates to the origin at z 0 and all items at z 0.5. Crates, items,
  /// pick items and shadows all get sprites from the collection of the "fromage" object. After
  /// that, the crate and item coroutines are started.
  /// </summary>
  private void Init_Etal()
  {
    Vector3 localPosition = new Vector3(0.0f, 0.0f, 0.0f);
    GameObject obj = GameObject.Find("fromage");
    tk2dSprite sprt = obj.GetComponent<tk2dSprite>();
    tk2dSpriteCollectionData collection = sprt.Collection;
    localPosition.x = 0.0f;
    localPosition.y = 0.0f;
    for (long index = 0; index < 15; ++index)
    {
      localPosition.z = 0.0f;
      MyProject.Common2.LittleMarket_globales2.boxes[index].transform.localPosition = localPosition;
      localPosition.z = 0.5f;
      MyProject.Common2.LittleMarket_globales2.items[index].transform.localPosition = localPosition;
      sprt = MyProject.Common2.LittleMarket_globales2.items[index].GetComponent<tk2dSprite>();
      sprt.SetSprite(collection, LittleMarket_tab4.buffer_names[(int) index]);
      sprt = MyProject.Common2.LittleMarket_globales2.pickitems[index].GetComponent<tk2dSprite>();
      sprt.SetSprite(collection, LittleMarket_tab4.buffer_names_pick[(int) index]);
      sprt = MyProject.Common2.LittleMarket_globales2.pickitems_sansombre[index].GetComponent<tk2dSprite>();
      sprt.SetSprite(collection, LittleMarket_tab4.buffer_names_pick[(int) index]);

      // The pick item is switched on only around the shadow lookup and sprite change, and off
      // again after, since GameObject.Find returns only active objects.
      MyProject.Common2.LittleMarket_globales2.pickitems[index].SetActive(true);
      // Shadows are named from 0 ("ombre0" to "ombre14"), while validation panels are named from
      // 1.
      GameObject ombre = GameObject.Find("ombre" + index);

      sprt = ombre.GetComponent<tk2dSprite>();
      sprt.SetSprite(collection, LittleMarket_tab4.buffer_names_pick[(int) index]);

      MyProject.Common2.LittleMarket_globales2.pickitems[index].SetActive(false);

      sprt = MyProject.Common2.LittleMarket_globales2.boxes[index].GetComponent<tk2dSprite>();
      sprt.SetSprite("casier4");

    }
    for (long index = 0; index < 15; ++index)
      this.StartCoroutine(this.MoveCasier(index));
    // MoveBox reads buffer_random[pos] as the slot for each position, so it must be filled before
    // the coroutines start. buffer_items_tab4[pos] picks which of the fifteen items goes there.
    LittleMarket_tools2.Random_range(MyProject.Common2.LittleMarket_globales2.nb_Items_tab4);
    for (long pos = 0; pos < MyProject.Common2.LittleMarket_globales2.nb_Items_tab4; ++pos)
      this.StartCoroutine(this.MoveBox(MyProject.Common2.LittleMarket_globales2.buffer_items_tab4[pos], pos));
  }

  /// <summary>
  /// Moves "tab4" 0.08 to the left every 0.01 s until it is 0.58 left of where it started. Then it
  /// sets the exact target, keeping the starting y and z. For example, from x 0 it takes 8 steps to
  /// x -0.64, and is then set to -0.58.
  /// </summary>
  private IEnumerator MoveTab()
  {
    GameObject obj = GameObject.Find("tab4");
    float targetx = obj.transform.localPosition.x - 0.58f;
    // TAB is set before the first yield, so a later click sees "tab4" as the open tab at once.
    MyProject.Common2.LittleMarket_globales2.TAB = obj;
    Vector3 vec = obj.transform.localPosition;
    while (obj.transform.localPosition.x > targetx)
    {
      obj.transform.Translate(-0.08f, 0.0f, 0.0f);
      yield return new WaitForSeconds(0.01f);
    }
    vec.x = targetx;
    obj.transform.localPosition = vec;
  }

  /// <summary>
  /// Crate index goes with validation panel index + 1, which moves along with it at z -9.95. Both
  /// ease from the origin toward the slot, raised by 0.18, for 0.5 s with a step every 0.03 s.
  /// </summary>
  private IEnumerator MoveCasier(long index)
  {
    long i = index + 1L;
    GameObject obj = GameObject.Find("paneauvalide" + i);
    float starttime = Time.time;
    float targetx = LittleMarket_tab4.targetpositions[(int) (index * 2L)];
    float targety = LittleMarket_tab4.targetpositions[(int) (index * 2L + 1L)] + 0.18f;
    float time = Time.time;
    while ((double) time - (double) starttime < 0.5)
    {
      Vector3 vec;
      vec.x = LittleMarket_Tween.SineEaseOut(time - starttime, 0.0f, targetx, 0.5f);
      vec.y = LittleMarket_Tween.SineEaseOut(time - starttime, 0.0f, targety, 0.5f);
      vec.z = 0.0f;
      MyProject.Common2.LittleMarket_globales2.boxes[index].transform.localPosition = vec;
      vec.z = -9.95f;
      obj.transform.localPosition = vec;
      yield return new WaitForSeconds(0.03f);
      time = Time.time;
    }
    // The eased steps stop short of the slot, so the crate and its panel are set on it.
    MyProject.Common2.LittleMarket_globales2.boxes[index].transform.localPosition = new Vector3(targetx, targety, 0.0f);
    obj.transform.localPosition = new Vector3(targetx, targety, -9.95f);
    // With nb_Items_tab4 at 10, for example, crate 9 clears Flags and lets Update accept clicks
    // again.
    if (index == MyProject.Common2.LittleMarket_globales2.nb_Items_tab4 - 1L)
      MyProject.Common2.LittleMarket_globales2.Flags = 0;
  }

  /// <summary>
  /// index selects the item and pos is its place in the buffers. The slot is buffer_random[pos],
  /// and i is that slot plus 1, the number of its validation panel. For example, pos 2 with slot 6
  /// eases toward (-0.449, -0.26) and writes 7 to coche_tab4[2]. z -0.5 keeps the item in front of
  /// its crate.
  /// </summary>
  private IEnumerator MoveBox(long index, long pos)
  {
    long i = MyProject.Common2.LittleMarket_globales2.buffer_random[pos] + 1L;
    float starttime = Time.time;
    float targetx = LittleMarket_tab4.targetpositions[MyProject.Common2.LittleMarket_globales2.buffer_random[pos] * 2];
    float targety = LittleMarket_tab4.targetpositions[MyProject.Common2.LittleMarket_globales2.buffer_random[pos] * 2 + 1] + 0.18f;
    float time = Time.time;
    while ((double) time - (double) starttime < 0.5)
    {
      Vector3 vec;
      vec.x = LittleMarket_Tween.SineEaseOut(time - starttime, 0.0f, targetx, 0.5f);
      vec.y = LittleMarket_Tween.SineEaseOut(time - starttime, 0.0f, targety, 0.5f);
      vec.z = -0.5f;
      MyProject.Common2.LittleMarket_globales2.items[index].transform.localPosition = vec;
      MyProject.Common2.LittleMarket_globales2.coche_tab4[(int) pos] = i;
      // On every step, the panel of this slot is shown if any entry of stocke_coche_tab4 holds
      // this pos.
      for (long j = 0; j < MyProject.Common2.LittleMarket_globales2.nb_Items_tab4; ++j)
      {
        if (MyProject.Common2.LittleMarket_globales2.stocke_coche_tab4[(int) j] == pos)
        {
          GameObject obj = GameObject.Find("paneauvalide" + i);
          LittleMarket_Helper.SetVisible(obj, true);
        }
      }
      yield return new WaitForSeconds(0.03f);
      time = Time.time;
    }
    // The eased steps stop short of the slot, so the item is set on it.
    MyProject.Common2.LittleMarket_globales2.items[index].transform.localPosition = new Vector3(targetx, targety, -0.5f);
    if (pos == MyProject.Common2.LittleMarket_globales2.nb_Items_tab4 - 1L)
      MyProject.Common2.LittleMarket_globales2.Flags = 0;
  }

  /// <summary>
  /// Mirrors MoveTab with the tab held in TAB, pushing it 0.58 to the right in 0.08 steps. The
  /// final position is taken before the loop, so the tab ends on the exact target.
  /// </summary>
  private IEnumerator MoveTab2()
  {
    GameObject obj = MyProject.Common2.LittleMarket_globales2.TAB;
    float targetx = obj.transform.localPosition.x + 0.58f;
    Vector3 vec = obj.transform.localPosition;
    vec.x = targetx;
    while (obj.transform.localPosition.x < targetx)
    {
      obj.transform.Translate(0.08f, 0.0f, 0.0f);
      yield return new WaitForSeconds(0.01f);
    }
    obj.transform.localPosition = vec;
  }

  /// <summary>
  /// Fades the bubble sprite and its black text up to alpha 1 by 0.08 every 0.03 s: 13 steps from
  /// 0. It then waits time seconds, unless time is 0, and starts Bulle_off.
  /// </summary>
  private IEnumerator Bulle_on(string texte, int time = 0)
  {
    GameObject obj = GameObject.Find("bulle");
    tk2dSprite sprt = obj.GetComponent<tk2dSprite>();
    Color color = sprt.color;
    GameObject objt = GameObject.Find("textbulle");
    tk2dTextMesh textmesh = objt.GetComponent<tk2dTextMesh>();
    // The text keeps the bubble's alpha but is forced to black.
    Color colort = color;
    colort.r = 0.0f;
    colort.g = 0.0f;
    colort.b = 0.0f;
    float target = 1f;
    objt.GetComponent<tk2dTextMesh>().text = texte;
    objt.GetComponent<tk2dTextMesh>().Commit();
    while (color.a != target)
    {
      if (color.a > target)
      {
        color.a -= 0.08f;
        // The clamp makes alpha land exactly on the target; without it, the loop's != test could
        // keep missing the target with float steps.
        if (color.a < target)
          color.a = target;
      }
      else
      {
        color.a += 0.08f;
        if (color.a > target)
          color.a = target;
      }
      sprt.color = color;
      colort.a = color.a;
      textmesh.color = colort;
      textmesh.Commit();
      yield return new WaitForSeconds(0.03f);
    }
    if (time != 0)
      yield return new WaitForSeconds(time);
    this.StartCoroutine(this.Bulle_off());
  }

  /// <summary>
  /// Fades the bubble and text to alpha 0 by 0.04 per 0.03 s, which takes 25 steps from 1. Then
  /// test_monnaie is reset to 0.
  /// </summary>
  private IEnumerator Bulle_off()
  {
    GameObject obj = GameObject.Find("bulle");
    tk2dSprite sprt = obj.GetComponent<tk2dSprite>();
    Color color = sprt.color;
    GameObject objt = GameObject.Find("textbulle");
    tk2dTextMesh textmesh = objt.GetComponent<tk2dTextMesh>();
    Color colort = color;
    colort.r = 0.0f;
    colort.g = 0.0f;
    colort.b = 0.0f;
    float target = 0.0f;
    while (color.a != target)
    {
      if (color.a > target)
      {
        color.a -= 0.04f;
        if (color.a < target)
          color.a = target;
      }
      else
      {
        color.a += 0.04f;
        if (color.a > target)
          color.a = target;
      }
      sprt.color = color;
      colort.a = color.a;
      textmesh.color = colort;
      textmesh.Commit();
      yield return new WaitForSeconds(0.03f);
    }
    MyProject.Common2.LittleMarket_globales2.test_monnaie = 0;
  }

  /// <summary>
  /// Same layout as Init_Etal, except that panels "paneauvalide1" to "paneauvalide15" are hidden
  /// first. MoveBox then shows again only the panels whose position is listed in stocke_coche_tab4.
  /// </summary>
  private void Init_Etal_liste()
  {
    Vector3 localPosition = new Vector3(0.0f, 0.0f, 0.0f);
    GameObject obj = GameObject.Find("fromage");
    tk2dSprite sprt = obj.GetComponent<tk2dSprite>();
    tk2dSpriteCollectionData collection = sprt.Collection;
    localPosition.x = 0.0f;
    localPosition.y = 0.0f;
    for (long index = 0; index < 15; ++index)
    {
      localPosition.z = 0.0f;
      MyProject.Common2.LittleMarket_globales2.boxes[index].transform.localPosition = localPosition;
      localPosition.z = 0.5f;
      MyProject.Common2.LittleMarket_globales2.items[index].transform.localPosition = localPosition;
      sprt = MyProject.Common2.LittleMarket_globales2.items[index].GetComponent<tk2dSprite>();
      sprt.SetSprite(collection, LittleMarket_tab4.buffer_names[(int) index]);

      sprt = MyProject.Common2.LittleMarket_globales2.pickitems[index].GetComponent<tk2dSprite>();
      sprt.SetSprite(collection, LittleMarket_tab4.buffer_names_pick[(int) index]);
      sprt = MyProject.Common2.LittleMarket_globales2.pickitems_sansombre[index].GetComponent<tk2dSprite>();
      sprt.SetSprite(collection, LittleMarket_tab4.buffer_names_pick[(int) index]);

      MyProject.Common2.LittleMarket_globales2.pickitems[index].SetActive(true);
      GameObject ombre = GameObject.Find("ombre" + index);

      sprt = ombre.GetComponent<tk2dSprite>();
      sprt.SetSprite(collection, LittleMarket_tab4.buffer_names_pick[(int) index]);

      MyProject.Common2.LittleMarket_globales2.pickitems[index].SetActive(false);

      sprt = MyProject.Common2.LittleMarket_globales2.boxes[index].GetComponent<tk2dSprite>();
      sprt.SetSprite("casier4");
    }
    for (long index = 1; index < 16; ++index)
    {
      GameObject go = GameObject.Find("paneauvalide" + index);
      LittleMarket_Helper.SetVisible(go, false);
    }
    for (long index = 0; index < 15; ++index)
      this.StartCoroutine(this.MoveCasier(index));
    LittleMarket_tools2.Random_range(MyProject.Common2.LittleMarket_globales2.nb_Items_tab4);
    for (long pos = 0; pos < MyProject.Common2.LittleMarket_globales2.nb_Items_tab4; ++pos)
      this.StartCoroutine(this.MoveBox(MyProject.Common2.LittleMarket_globales2.buffer_items_tab4[pos], pos));
  }
}
