/*
 * Turns a photo into a composed 3D head. A GUI button picks one of six numbered JPEGs from
 * StreamingAssets, or ScreenCapture grabs the screen, and the image goes through JsonDataRead's
 * face request. The returned face data is compared with every .txt record under Face++Data, and
 * for each of five features the record with the lowest score names an asset bundle under
 * HeadModel. The five loaded parts are joined under one root that replaces currentFace once all
 * have arrived. ClearFace must run before each photo: it makes a fresh faceList, and every
 * coroutine keeps the list it started with and drops its work once faceList is another object.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;

public class FaceplusplusTest : MonoBehaviour
{
    /// <summary>
    /// Lowest score found so far for each feature. A record replaces the best only when its score
    /// is strictly lower, so 1000 is the starting ceiling, and ClearFace puts it back before each
    /// photo.
    /// </summary>
    private double similarityValue_Face = 1000;
    private double similarityValue_Eye = 1000;
    private double similarityValue_Eyebrow = 1000;
    private double similarityValue_Mouth = 1000;
    private double similarityValue_Nose = 1000;

    /// <summary>
    /// File name of the record with each feature's best score, with "txt" turned into
    /// "assetbundle". ClearFace does not reset these, so a name keeps its last value until a record
    /// beats the score again.
    /// </summary>
    private string similarityValue_FaceName;
    private string similarityValue_EyeName;
    private string similarityValue_EyebrowName;
    private string similarityValue_MouthName;
    private string similarityValue_NoseName;

    public UITexture userImage;
    private Texture2D screenShot;

    /// <summary>
    /// Root of the head being built. It is also one of the parts in faceList, so ClearFace destroys
    /// it, and Unity's bool check on a destroyed object is false, so the next head gets a new root.
    /// </summary>
    private GameObject faceGameobject;

    /// <summary>
    /// Parts instantiated for the current photo. The list's identity serves as a token that tells
    /// coroutines which photo they belong to.
    /// </summary>
    public List<GameObject> faceList;
    public Transform currentFace;
    public Transform faceParent;

    /// <summary>
    /// Shared timer, recreated at the start of each timed phase (request, matching, model loading)
    /// and stopped when that phase ends.
    /// </summary>
    private Stopwatch oTime;

    private float saturation = 1.3f;
    /// <summary>
    /// Cycled by the button through 1, 2, 3, 4, 5, 0 and so on, so paths run from t000.jpg to
    /// t005.jpg.
    /// </summary>
    public int faceId;

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnGUI()
    {
        if (GUI.Button(new Rect(50, 50, 100, 100), "换脸"))
        {
            // Values below 5 step up and 5 wraps to 0, so from the default 0 the first click loads
            // t001.jpg.
            if (faceId < 5)
            {
                faceId++;
            }            
            else
            {
                faceId = 0;
            }          

            string path = Application.streamingAssetsPath + "/t00" + faceId + ".jpg";

            oTime = new Stopwatch();
            oTime.Start();

            // Clearing before the load gives this photo a fresh faceList, so coroutines still
            // running for an earlier photo drop their results.
            ClearFace();

            StartCoroutine(LoadHeadTexture(path));
        }
    }

    private void ClearFace()
    {
        //清空面部数据
        similarityValue_Face = 1000;
        similarityValue_Eye = 1000;
        similarityValue_Eyebrow = 1000;
        similarityValue_Mouth = 1000;
        similarityValue_Nose = 1000;

        // The placeholder head shows again until all five new parts have arrived.
        currentFace.gameObject.SetActive(true);
        for (int i = 0; i < faceList.Count; i++)
        {
            Destroy(faceList[i]);
            faceList[i] = null;
        }            
        // A new list object rather than Clear(), because coroutines compare their kept reference
        // with faceList to tell whether a newer photo started.
        faceList = new List<GameObject>();
        Resources.UnloadUnusedAssets();
    }

    IEnumerator LoadHeadTexture(string url)
    {
        // The list that ClearFace made for this photo: a newer photo replaces it.
        List<GameObject> parts = faceList;
        WWW www = new WWW(url);
        yield return www;
        // A failed download ends the coroutine with nothing posted or matched.
        if (string.IsNullOrEmpty(www.error))
        {                        
            userImage.mainTexture = www.texture;
            screenShot = www.texture;
            // Writes the image as mb_photo.png in the persistent data folder; the method changes
            // no colours.
            SetTexColor(screenShot);

            screenShot.name = userImage.mainTexture.name;            
            // Waiting here makes the IsFace check and the parsing below run only after the request
            // has completed.
            yield return StartCoroutine(MonoSingleton<JsonDataRead>.Instance.FaceTokenV3POST(screenShot.EncodeToPNG(), screenShot.name + ".png", false));

            oTime.Stop();
            UnityEngine.Debug.LogWarning("网络请求 用时 = " + oTime.Elapsed.Seconds + "秒" + oTime.Elapsed.Milliseconds + "毫秒");

            // Without a detected face, or once a newer photo has started, nothing is matched and the
            // stopwatch stays stopped from the request timing.
            if (MonoSingleton<JsonDataRead>.Instance.IsFace() && parts == faceList)
            {
                oTime = new Stopwatch();
                oTime.Start();
                MonoSingleton<JsonDataRead>.Instance.ParseFaceTokenV3();                            
                FindSimilarFaceData(MonoSingleton<JsonDataRead>.Instance.GetFaceData());
            }
        }
    }

    public IEnumerator ScreenCapture()
    {
        // ClearFace runs before the token is taken, so this capture owns the fresh list.
        ClearFace();
        List<GameObject> parts = faceList;

        // ReadPixels needs the frame to be fully rendered, so the capture waits until the end of
        // the frame.
        yield return new WaitForEndOfFrame();

        screenShot = CaptureScreenshot(new Rect(0, 0, Screen.width, Screen.height));
        SetTexColor(screenShot);

        screenShot.name = userImage.mainTexture.name;        
        yield return StartCoroutine(MonoSingleton<JsonDataRead>.Instance.FaceTokenV3POST(screenShot.EncodeToPNG(), screenShot.name + ".png", false));

        // No timer is started before this request, so unlike LoadHeadTexture the request itself is
        // not timed.
        if (MonoSingleton<JsonDataRead>.Instance.IsFace() && parts == faceList)
        {
            oTime = new Stopwatch();
            oTime.Start();
            MonoSingleton<JsonDataRead>.Instance.ParseFaceTokenV3();
            FindSimilarFaceData(MonoSingleton<JsonDataRead>.Instance.GetFaceData());            
        }
    }


    private void SetTexColor(Texture2D t)
    {
        string path = Application.persistentDataPath + "/mb_photo.png";

        UnityEngine.Debug.Log(path);
        File.WriteAllBytes(path, t.EncodeToPNG());
    }

    private Texture2D CaptureScreenshot(Rect rect)
    {
        // RGB24 without mipmaps, sized to the rectangle cast to whole pixels. ReadPixels copies
        // from the active render target, and Apply uploads the pixels so the texture can be
        // encoded.
        Texture2D texture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        texture.ReadPixels(rect, 0, 0);
        texture.Apply();

        return texture;
    }

    //获取脸部数据
    IEnumerator GetFaceData()
    {
        //生成人脸数据
        yield return StartCoroutine(MonoSingleton<JsonDataRead>.Instance.POST("img", screenShot.EncodeToPNG(), screenShot.name + ".png", "image/png"));

        // Only the first detected face goes to the landmark request. With no face positions, it
        // only logs.
        if (SingletonProvider<FaceJsonData>.Instance.faceJson.facePosition.Count != 0)
        {            
            yield return StartCoroutine(MonoSingleton<JsonDataRead>.Instance.LANDMARK(SingletonProvider<FaceJsonData>.Instance.faceJson.facePosition[0].face_id));
        }
        else
        {
            UnityEngine.Debug.Log("脸太黑 无法识别");
        }
    }

    //查找相似人脸数据
    void FindSimilarFaceData(string faceData)
    {
        // Parsed once and then compared with every record. .Value throws InvalidOperationException
        // if a load returned no FaceInfo.
        FaceInfo? le = FaceplusplusDataHandle.Instance.LoadFaceInfoFromStr(faceData);
        DirectoryInfo direction = new DirectoryInfo(Application.streamingAssetsPath + "/Face++Data/");
        FileInfo[] files = direction.GetFiles();

        foreach (var item in files)
        {
            // The extension comparison is exact and case-sensitive, so files ending in .TXT are
            // skipped.
            if (item.Extension.Equals(".txt"))
            {
                FaceInfo? le2 = FaceplusplusDataHandle.Instance.LoadFaceInfo(Application.streamingAssetsPath + "/Face++Data/" + item.Name);
                double similarityValue = FaceplusplusDataHandle.Instance.GetLikeInfoByFaceFrame(le.Value.trans, le2.Value.trans);
                // Strict less-than keeps the earlier record on a tie. That order comes from
                // GetFiles, which does not guarantee sorting.
                if (similarityValue < similarityValue_Face)
                {
                    similarityValue_Face = similarityValue;
                    // Every "txt" in the file name is replaced, so a record name containing "txt"
                    // elsewhere gives a wrong bundle name.
                    similarityValue_FaceName = item.Name.Replace("txt", "assetbundle");
                }
                similarityValue = FaceplusplusDataHandle.Instance.GetLikeInfoByEye(le.Value.trans, le2.Value.trans);
                if (similarityValue < similarityValue_Eye)
                {
                    similarityValue_Eye = similarityValue;
                    similarityValue_EyeName = item.Name.Replace("txt", "assetbundle");
                }
                similarityValue = FaceplusplusDataHandle.Instance.GetLikeInfoByEyebrow(le.Value.trans, le2.Value.trans);
                if (similarityValue < similarityValue_Eyebrow)
                {
                    similarityValue_Eyebrow = similarityValue;
                    similarityValue_EyebrowName = item.Name.Replace("txt", "assetbundle");
                }
                similarityValue = FaceplusplusDataHandle.Instance.GetLikeInfoByMouth(le.Value.trans, le2.Value.trans);
                if (similarityValue < similarityValue_Mouth)
                {
                    similarityValue_Mouth = similarityValue;
                    similarityValue_MouthName = item.Name.Replace("txt", "assetbundle");
                }
                similarityValue = FaceplusplusDataHandle.Instance.GetLikeInfoByNose(le.Value.trans, le2.Value.trans);
                if (similarityValue < similarityValue_Nose)
                {
                    similarityValue_Nose = similarityValue;
                    similarityValue_NoseName = item.Name.Replace("txt", "assetbundle");
                }
            }
        }

        UnityEngine.Debug.Log(similarityValue_FaceName + "**********similarityValue_Face=" + similarityValue_Face);
        UnityEngine.Debug.Log(similarityValue_EyeName + "**********similarityValue_Eye=" + similarityValue_Eye);
        UnityEngine.Debug.Log(similarityValue_EyebrowName + "**********similarityValue_Eyebrow=" + similarityValue_Eyebrow);
        UnityEngine.Debug.Log(similarityValue_MouthName + "**********similarityValue_Mouth=" + similarityValue_Mouth);
        UnityEngine.Debug.Log(similarityValue_NoseName + "**********similarityValue_Nose=" + similarityValue_Nose);

        // Stops the timer started before parsing, so the logged time covers parsing and matching.
        oTime.Stop();
        UnityEngine.Debug.LogWarning("查找人脸数据 用时 = " + oTime.Elapsed.Seconds + "秒" + oTime.Elapsed.Milliseconds + "毫秒");

        oTime = new Stopwatch();
        oTime.Start();

        // The timer restarted above is stopped by LoadHead when the fifth part arrives.
        InitHeadModel();
    }

    //初始化头部模型数据
    void InitHeadModel()
    {
        UnityEngine.Debug.Log("模型没有骨骼，加入头部骨骼节点");
        // Each feature loads from its own folder with its own suffix. The five loads run
        // concurrently and may finish in any order.
        StartCoroutine(LoadHead("Face/" + ModelName(similarityValue_FaceName, "_lianxing.")));
        StartCoroutine(LoadHead("Eye/" + ModelName(similarityValue_EyeName, "_yanjing.")));
        StartCoroutine(LoadHead("Eyebrow/" + ModelName(similarityValue_EyebrowName, "_meimao.")));
        StartCoroutine(LoadHead("Mouth/" + ModelName(similarityValue_MouthName, "_zui.")));
        StartCoroutine(LoadHead("Nose/" + ModelName(similarityValue_NoseName, "_bizi.")));
    }

    /// <summary>
    /// Inserts the suffix between the first two dot-separated pieces. For example,
    /// ("b.assetbundle", "_zui.") splits into b and assetbundle and gives b_zui.assetbundle; any
    /// further pieces are dropped.
    /// </summary>
    private string ModelName(string mName, string wg)
    {
        string[] newArr = mName.Split('.');

        return newArr[0] + wg + newArr[1];
    }

    //加载头部模型
    IEnumerator LoadHead(string url)
    {
        // Kept so that a bundle arriving after a newer photo has started is discarded.
        List<GameObject> parts = faceList;
        string newpath = Application.streamingAssetsPath + "/HeadModel/" + url;
        UnityEngine.Debug.Log(newpath);
        WWW www = new WWW(newpath);
        yield return www;
        // A part of a head that a newer photo has replaced joins nothing.
        if (parts != faceList)
        {
            yield break;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            // Whichever part succeeds first, of any feature, becomes the root. Later parts are
            // named by their path and parented under it.
            GameObject obj = GameObject.Instantiate(www.assetBundle.mainAsset) as GameObject;            
            if (faceGameobject)
            {
                obj.transform.parent = faceGameobject.transform;                
                obj.name = url;
            }
            else
            {
                faceGameobject = obj;
                faceGameobject.name = url;
            }
            faceList.Add(obj);

            // Unload(false) frees the bundle but leaves the instantiated part and the assets it
            // uses.
            www.assetBundle.Unload(false);

            // Only successful loads are counted. If any of the five bundles fails, the head is
            // never revealed and currentFace stays visible.
            if (faceList.Count == 5)
            {
                currentFace.gameObject.SetActive(false);
                // Each transform's MeshRenderer, searched including children, gets its shader
                // replaced. Accessing material gives each renderer its own material instance.
                Transform[] ts = faceGameobject.GetComponentsInChildren<Transform>();      
                foreach (Transform item in ts)
                {
                    if (item.GetComponentInChildren<MeshRenderer>())
                    {
                        MeshRenderer mr = item.GetComponentInChildren<MeshRenderer>();                        
                        mr.material.shader = Shader.Find("GALREREN/Alpha");
                    }
                }
                faceGameobject.gameObject.SetActive(true);
                
                faceGameobject.transform.parent = faceParent;
                // The assembled head sits at a fixed offset under faceParent.
                faceGameobject.transform.localPosition = new Vector3(0, -1.377f, 0.009f);

                oTime.Stop();
                UnityEngine.Debug.LogWarning("Load Head model 用时 = " + oTime.Elapsed.Seconds + "秒" + oTime.Elapsed.Milliseconds + "毫秒");
            }
        }
        else
        {
            UnityEngine.Debug.Log("加载失败！");
        }
    }

}

/// <summary>
/// Plain data for one detected face: Vector2 points for the centre, eyes, mouth corners and nose,
/// the face's width and height, its id, and attribute values kept as strings.
/// </summary>
public class FacePosition
{
    public Vector2 center;
    public Vector2 eye_left;
    public Vector2 eye_right;
    public Vector2 mouth_left;
    public Vector2 mouth_right;
    public Vector2 nose;
    public float width;
    public float height;
    public string face_id;
    public string attribute;
    public string gender;
    public string age;
    public string race;
    public string smiling;
    public string glass;
    public string pose;
}
