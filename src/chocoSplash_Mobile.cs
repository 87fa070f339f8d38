/*
 * Plays an intro movie, freezes its last image and loads the next scene while a spinner turns.
 * Awake caches the camera, movie, plane and spinner and hides the last two. waitEndSplash plays
 * the movie and audio and waits for the finished callback. It then renders the camera into a
 * RenderTexture shown on a camera-parented quad, drops the movie and starts the async load.
 * OnDestroy releases that material and texture.
 */
using System.Collections;
using UnityEngine;
using MMT;

public class chocoSplash_Mobile : MonoBehaviour
{
    MobileMovieTexture m_movie;
    GameObject m_plane;
    GameObject m_Spinner;
    bool m_bFinished;
    Camera m_Camera;
    Material m_Material;
    RenderTexture m_Screenshot;

    public int m_NextSceneIdx = 1;

    void Awake()
    {
        Application.targetFrameRate = 60;

        QualitySettings.antiAliasing = 2;

        // A missing named object gives null, and the following call throws.
        m_Camera = GameObject.Find("Camera").GetComponent<Camera>();

        m_movie = gameObject.GetComponent<MobileMovieTexture>();
        m_movie.onFinished += OnFinished;

        m_plane = GameObject.Find("Plane");
        m_Spinner = GameObject.Find("Spinner");
        m_Spinner.SetActive(false);
        m_plane.SetActive(false);
    }

    void OnFinished(MobileMovieTexture sender)
    {
        m_bFinished = true;
    }

    void Start()
    {
        StartCoroutine(waitEndSplash());
    }

    IEnumerator waitEndSplash()
    {
        yield return new WaitForSeconds(1);

        m_movie.Play();

        while (m_movie.IsPlaying == false)
            yield return null;

        yield return new WaitForSeconds(0.35f);

        m_plane.SetActive(true);
        GetComponent<AudioSource>().Play();

        // m_bFinished is set only by the onFinished callback subscribed in Awake.
        while (m_bFinished == false)
            yield return null;

        // The capture happens while the plane is still active, so the captured image includes it.
        InitScreenshot();

        CreateMesh(m_Screenshot);

        m_plane.SetActive(false);
        yield return null;

        if (m_movie != null)
        {
            Destroy(m_movie);
            m_movie = null;
        }

        yield return null;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        yield return null;

        Application.LoadLevelAsync(m_NextSceneIdx);

        m_Spinner.SetActive(true);


        // Spins at 360 degrees per second until the scene load destroys this object, which stops
        // the coroutine.
        while (true)
        {

            m_Spinner.transform.Rotate(Vector3.forward, Time.deltaTime * 360);

            yield return null;
        }
    }

    /// <summary>
    /// Returns the smallest power of two not below val, e.g. 100 gives 128; any val of 1 or less
    /// gives 1.
    /// </summary>
    int NextPow2(int val)
    {
        int result = 1;
        while (result < val)
            result <<= 1;
        return result;
    }

    void InitScreenshot()
    {
        m_Screenshot = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
        m_Screenshot.useMipMap = false;
        m_Screenshot.generateMips = false;

        // The target is cleared right after Render so the camera draws to the screen again.
        m_Camera.targetTexture = m_Screenshot;
        m_Camera.Render();
        m_Camera.targetTexture = null;
    }

    void CreateMesh(RenderTexture texture)
    {
        GameObject go = new GameObject("ScreenShot");

        //서피스
        var mf = go.AddComponent<MeshFilter>();
        mf.mesh = new Mesh();

        //정점최표
        Vector3[] vertices = new Vector3[4]{
            new Vector3(m_Camera.aspect*2.0f, 2.0f,0),
            new Vector3(m_Camera.aspect*2.0f,-2.0f,0),
            new Vector3(-m_Camera.aspect*2.0f, 2.0f,0),
            new Vector3(-m_Camera.aspect*2.0f,-2.0f,0)
        };

        //UV좌표
        Vector2[] uvs = new Vector2[4]{
            new Vector2(1,1),
            new Vector2(1,0),
            new Vector2(0,1),
            new Vector2(0,0)
        };

        //삼각형
        int[] triangles = new int[] {
            0,1,2,
            2,1,3
        };

        // The quad spans 4*aspect by 4 units in camera-local space. Triangles 0,1,2 and 2,1,3
        // cover it, with UV (1,1) at the top-right corner.
        mf.mesh.vertices = vertices;
        mf.mesh.uv = uvs;
        mf.mesh.triangles = triangles;

        mf.mesh.RecalculateNormals();


        //머티리얼 
        var mr = go.AddComponent<MeshRenderer>();
        m_Material = new Material(Shader.Find("Splash/RenderTextureShader"));
        m_Material.color = Color.white;
        m_Material.SetTexture("texture", texture);
        mr.sharedMaterial = m_Material;

        m_Material.mainTexture = texture;

        go.transform.parent = m_Camera.gameObject.transform;
        go.transform.localRotation = Quaternion.identity;
    }

    void OnDestroy()
    {
        if (m_Material != null)
        {
            // mainTexture is the screenshot RenderTexture, so it is destroyed along with the
            // material.
            if (m_Material.mainTexture != null)
            {
                Destroy(m_Material.mainTexture);
                m_Material.mainTexture = null;
            }

            Destroy(m_Material);
            m_Material = null;
        }
    }
}
