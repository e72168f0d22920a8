/*
 * Loads configuration and media from the app's persistent data folder and passes the results to
 * other singletons. loadResource starts three concurrent WWW coroutines. The cloth and face JSON
 * files are parsed into ClothData and FaceData arrays stored on BodyDress, which is then told to
 * DressNext. The music JSON lists asset bundle names, each fetched by its own coroutine into
 * musicA, and once every listed clip has arrived Update cycles playback through them. The class
 * also captures the screen to a JPEG and reports the file path to BodyManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class LoadManager : MonoBehaviour{
    /// <summary>
    /// Instance looks this up with FindObjectOfType until one is found, then reuses it; while no
    /// LoadManager exists in the scene it returns null.
    /// </summary>
    private static LoadManager _instance;
    private static readonly object objR = new object();

    /// <summary>
    /// Bundle names read from the music config; musicA fills with clips in completion order, which
    /// need not match this list's order.
    /// </summary>
    private List<string> musicL;
    private List<AudioClip> musicA;
    public AudioSource audios;
    /// <summary>
    /// Position in musicA of the clip last played.
    /// </summary>
    private int index;
    /// <summary>
    /// Becomes true only when musicA holds as many clips as musicL has names, so a single failed
    /// clip download keeps it false and music never starts.
    /// </summary>
    private bool isLoadMusic = false;

    public static LoadManager Instance{
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LoadManager>();
            }
            return _instance;
        }
    }

    public static string _loadPath{
        get
        {
            return "file://" + Application.persistentDataPath;
        }
    }

     public string StreamingAssetsPath(){
        // URL form for streaming assets packed inside an Android APK, read through the jar:file
        // scheme and the '!/assets/' entry path; the trailing slash lets callers append relative
        // paths directly.
        return "jar:file://" + Application.dataPath + "!/assets/";
      }

      public string StreamingAssetsPath2(){
        return Application.streamingAssetsPath;
      }

    public static string Path{
        get{
            return _loadPath + "/assets/";
        }
    }

    
    public static string PathCloth{
        get{
            return _loadPath + "/config/clothConfig.json";
        }
    }

    public static string PathFace{
        get{
            return _loadPath + "/config/faceConfig.json";
        }
    }

    public static string PathMusic{
        get{
            return _loadPath + "/config/musicConfig.json";
        }
    }

    private void Update(){
        // Polled every frame: once all clips are loaded, the next one starts whenever the current
        // one stops, giving looping playback.
        if (isLoadMusic && !audios.isPlaying){
            playMusic();
        }
    }

    public void loadResource(){
        // The three coroutines run concurrently and can finish in any order, so BodyDress may
        // receive cloths before or after faceData.
        StartCoroutine(loadMusic());
        StartCoroutine(loadCloth());
        StartCoroutine(loadFace());
    }

    private IEnumerator loadFace(){
        WWW www = new WWW(PathFace);
        yield return www;
        if (string.IsNullOrEmpty(www.error)){
            loadFaceJson(www.text.Trim());
            BodyDress.Instance.DressNext();
            Debug.Log("加载衣服!!!");
        } else{
            Debug.Log("加载json文件错误!");
        }
    }

    private IEnumerator loadCloth(){
        WWW www = new WWW(PathCloth);
        yield return www;
        if (string.IsNullOrEmpty(www.error)){
            loadJson(www.text.Trim());
            BodyDress.Instance.DressNext();
        } else{
            Debug.Log("加载json文件错误!");
        }
    }


    private void loadFaceJson(string v){
        JsonData model = JsonMapper.ToObject(v);
        // The array is sized before parsing, so if a field is missing or not an integer the
        // exception ends the loop, later slots stay null, and the partly filled array is still
        // stored below because its length is nonzero.
        FaceData[] fd = new FaceData[model["data"].Count];
        try{
            for (int i = 0; i < model["data"].Count; i++){
                FaceData d = new FaceData();
                d.index = int.Parse(model["data"][i]["index"].ToString());
                d.type = int.Parse(model["data"][i]["type"].ToString());
                d.id = model["data"][i]["id"].ToString();
                d.face = model["data"][i]["face"].ToString();
                d.eye = model["data"][i]["eye"].ToString();
                d.nose = model["data"][i]["nose"].ToString();
                d.mouth = model["data"][i]["mouth"].ToString();
                fd[i] = d;
            }
        }
        catch (System.Exception){
            Debug.Log("解析JSON文件发生异常");
        }

        // An empty 'data' array leaves BodyDress untouched; otherwise _maxFaceIndex becomes the
        // entry count, e.g. 4 entries give 4.
        if (fd.Length > 0){
            BodyDress.Instance.faceData = fd;
            Debug.Log("faceData count " + BodyDress.Instance.faceData.Length);
            BodyDress.Instance._maxFaceIndex = fd.Length;
        } else{
            Debug.Log("json文件内容为空!");
        }
    }

    private void loadJson(string v){
            JsonData model = JsonMapper.ToObject(v);
            // Same pattern as the face loader: every entry needs all nine fields, read as strings
            // except index and type, which go through int.Parse.
            ClothData[] cd = new ClothData[model["data"].Count];
            try{
                for (int i = 0; i < model["data"].Count; i++){
                    ClothData d = new ClothData();
                    d.index = int.Parse(model["data"][i]["index"].ToString());
                    d.type = int.Parse(model["data"][i]["type"].ToString());
                    d.id = model["data"][i]["id"].ToString();
                    d.cloth = model["data"][i]["cloth"].ToString();
                    d.shoe = model["data"][i]["shoe"].ToString();
                    d.clip = model["data"][i]["clip"].ToString();
                    d.background= model["data"][i]["background"].ToString();
                    d.music = model["data"][i]["music"].ToString();
                    d.other = model["data"][i]["other"].ToString();
                    cd[i] = d;
                }
                
            }
            catch (System.Exception){
                Debug.Log("解析JSON文件发生异常");
            }

            if (cd.Length > 0){
                BodyDress.Instance.cloths = cd;
                Debug.Log("cloths count " + BodyDress.Instance.cloths.Length);
                BodyDress.Instance._maxIndex = cd.Length;
            }else{
                Debug.Log("json文件内容为空!");
            }
    }

    private IEnumerator loadMusic(){
        WWW www = new WWW(PathMusic);
        yield return www;
        if (string.IsNullOrEmpty(www.error)){
            loadMusicJson(www.text.Trim());
        } else{
            Debug.Log("加载musicjson文件错误!" + www.error);
        }
    }

    private void loadMusicJson(string _text){
        JsonData model = JsonMapper.ToObject(_text);
        musicL = new List<string>();
        try{
            for (int i = 0; i < model["data"].Count; i++){
                // Each 'data' element is taken whole as a string naming an asset bundle relative
                // to Path.
                musicL.Add(model["data"][i].ToString());
            }
        }
        catch (System.Exception){
            Debug.Log("解析musicJSON文件发生异常");
        }

        if (musicL.Count <= 0){
            Debug.Log("musicL count null");
        } else{
            // One coroutine per name starts at once, so downloads overlap and clips are added as
            // each finishes.
            musicA = new List<AudioClip>();
            for (int i = 0; i < musicL.Count; i++){
                StartCoroutine(loadMusicClip(musicL[i]));
            }
        }
    }

    IEnumerator loadMusicClip(string _msName){
        WWW www = new WWW(Path + _msName);
        yield return www;
        Debug.Log("loadMusicClip = " + _msName);
        if (string.IsNullOrEmpty(www.error)){
            // The bundle's mainAsset must be an AudioClip; anything else is added as null.
            AudioClip ac = www.assetBundle.mainAsset as AudioClip;
            lock (objR){
                musicA.Add(ac);
            }
        } else{
            Debug.Log("音乐文件: " + _msName + "加载失败!");
        }

        // Checked after every attempt, success or failure; e.g. 3 names with 3 successes sets the
        // flag on the third completion.
        if (musicA.Count == musicL.Count){
            isLoadMusic = true;
        }
    }

    private void playMusic(){
        // Advances before playing and wraps past the last clip: with 3 clips and index starting at
        // 0, successive calls play positions 1, 2, 0, 1.
        index++;
        index = index > (musicA.Count - 1) ? 0 : index;
        audios.clip = musicA[index];
        audios.Play();
    }

    public void startCF(string url){
        Debug.Log("url = " + url);
        StartCoroutine(changeFaceL(url));
    }

    IEnumerator changeFaceL(string url){
         WWW www = new WWW(url);
         yield return www;
         if(string.IsNullOrEmpty(www.error)){
            Texture texs = www.texture;
         }
    }

    public void CarmeToPhoto(){
        StartCoroutine(ToPhoto());
    }

    IEnumerator ToPhoto(){
        yield return new WaitForEndOfFrame();//等待渲染结束,具体时间节点如下（Prerender--OnPreRender--OnRenderObject:Renderer.Material.SetPass
                                             //      --OnPostRender --OnRenderImage --WaitForEndOfFrame）   
        Texture2D T2D = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        //读取屏幕像素信息并存储为纹理数据
        T2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        T2D.Apply();
        byte[] _by = T2D.EncodeToJPG();
        // Only the JPEG bytes are kept, so the texture is destroyed right after encoding.
        Destroy(T2D);
        string filePath = Application.persistentDataPath + "/photo.jpg";
        // Every capture overwrites the same photo.jpg, so BodyManager always receives one fixed
        // path.
        System.IO.File.WriteAllBytes(filePath, _by);
        BodyManager.Instance.ShotPhotoComplete(filePath);
    }

}
