/*
 * Lets the player pick an avatar by clicking one of the client objects. A click on this object's
 * collider moves the "selection_avatar" marker onto it and stores its id in
 * LittleMarket_globales2.avatar, which Save writes as "id_player".
 */
using UnityEngine;

public class LittleMarket_script_avatars : MonoBehaviour {
    public GameObject objthis;
    public GameObject obj;
    public Vector3 rotate;
    public Camera m_ViewCamera;
    public RaycastHit hitInfo;
    public Ray ray;
    public Vector3 vec_select;
    public Vector3 vec;
    public int id;
    // Use this for initialization
    void Start () {
        objthis = this.gameObject;
        m_ViewCamera  = GameObject.Find ("Camera").GetComponent<Camera> ();

        // id comes from the object's name, "client0" to "client7" giving 0 to 7; any other name
        // leaves it at the int default 0.
        switch (objthis.name) {
        case "client0":
            id = 0;
            break;
        case "client1":
            id = 1;
            break;
        case "client2":
            id = 2;
            break;
        case "client3":
            id = 3;
            break;
        case "client4":
            id = 4;
            break;
        case "client5":
            id = 5;
            break;
        case "client6":
            id = 6;
            break;
        case "client7":
            id = 7;
            break;
        }
    }

    // Update is called once per frame
    void Update () {
        // While move is 1, clicks are ignored.
        if(MyProject.Common2.LittleMarket_globales2.move == 1)
        {
            return;
        }
        if(Input.GetMouseButtonDown(0))
        {
            ray    = m_ViewCamera.ScreenPointToRay( Input.mousePosition );
            if( GetComponent<Collider>().Raycast ( ray, out hitInfo, 100000000.0f ) )
            {
                LittleMarket_tools2.Play_sfx("clic_sfx");

                obj = GameObject.Find("selection_avatar");

                vec_select= obj.transform.localPosition;
                vec = objthis.transform.localPosition;
                // The marker is set 0.02 right of and 0.03 above this object's local position and
                // keeps its own z.
                vec.x += 0.02f;
                vec.y += 0.03f;
                vec.z = vec_select.z;
                obj.transform.localPosition = vec;
                MyProject.Common2.LittleMarket_globales2.avatar = id;
            }
        }
    }
}
