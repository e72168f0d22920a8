/*
 * Builds a head from five separately modelled parts chosen to match a photographed face.
 * InitFKPImagePath resets the match scores, destroys the previous run's parts and gets a face-data
 * string for the image: on the Windows editor from FKPClassPC, on Android through BodyManager.
 * LoadHeadConfig compares that data with every reference face listed in the Resources text file
 * FaceData/mainFace and keeps the lowest-scoring name for each part. It then loads the face, eye,
 * eyebrow, mouth and nose bundles one after another from streaming assets. When all five are
 * instantiated they are grouped under one root, given one shader and placed under faceParent.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class SimpleFaceData : MonoBehaviour {

	/// <summary>
	/// Lower scores mean closer. InitFKPImagePath resets these to 10, so a part is chosen only if
	/// some entry scores under 10; otherwise its name keeps its previous value, and a part with no
	/// name yet takes the closest entry.
	/// </summary>
	private double similarityValue_Face = 10000;
	private double similarityValue_Eye = 10000;
	private double similarityValue_Eyebrow = 10000;
	private double similarityValue_Mouth = 10000;
	private double similarityValue_Nose = 10000;

	/// <summary>
	/// Names take the form 'name.assetbundle', which ModelName later splits at the dots; unlike the
	/// scores, they are kept between runs.
	/// </summary>
	private string similarityValue_FaceName;
	private string similarityValue_EyeName;
	private string similarityValue_EyebrowName;
	private string similarityValue_MouthName;
	private string similarityValue_NoseName;

	/// <summary>
	/// Root of the assembled head: the first part loaded becomes it, and later parts are parented
	/// to it.
	/// </summary>
	private GameObject faceGameobject;
	
	/// <summary>
	/// Every instantiated part, the root included; SetModel treats a count of five as a complete
	/// head.
	/// </summary>
	public List<GameObject> faceList;
	/// <summary>
	/// Placeholder face, shown while a new head loads and hidden once all five parts are in.
	/// </summary>
	public Transform currentFace;
    public Transform faceParent;
	private Stopwatch oTime;
	// Use this for initialization
	private void Start () {
        //windows下的fkp，需要初始化，安卓不需要
        InitFKP();
    }
	
	/// <summary>
	/// Only the Windows editor needs native initialization; the Android branch does nothing here.
	/// </summary>
	private void InitFKP(){
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {

            SingletonProvider<FKPClassPC>.Instance.InitFKP();
        }else if(Application.platform == RuntimePlatform.Android){
			
		}
       
	}

	private String[] faceconfigData;
   
	//参数：图片路径——临时图片 传入路径 得到数据
	public void InitFKPImagePath(string texPath){
        // Timing starts here and is reported when the fifth part is placed.
        oTime = new Stopwatch();
        oTime.Start();
		// Scores are reset on each run, so the comparison starts from the threshold of 10 and not
		// from the previous run's best.
		similarityValue_Face = 10;
		similarityValue_Eye = 10;
		similarityValue_Eyebrow = 10;
		similarityValue_Mouth = 10;
		similarityValue_Nose = 10;
		//删除以前num的人脸
		//保证一次只有一个脸
		currentFace.gameObject.SetActive(true);
		// faceGameobject was added to faceList, so it is destroyed here too; once that takes
		// effect, Unity's null check on it fails and the next part loaded becomes the new root.
		for(int i=0;i<faceList.Count;i++){
			Destroy(faceList[i]);
			faceList[i]=null;
		}
		faceList = new List<GameObject>(); 
		//卸载无用资源
		Resources.UnloadUnusedAssets();
		string result=null;
		if(Application.platform == RuntimePlatform.WindowsEditor){
			SingletonProvider<FKPClassPC>.Instance.InitFKPImagePath(texPath);
			result = SingletonProvider<FKPClassPC>.Instance.GetFaceData();
            // A null or empty result skips matching entirely, which leaves the placeholder face
            // showing.
            if (result != null && result.Length != 0) {
				LoadHeadConfig(SingletonProvider<FKPClassPC>.Instance.GetFaceData());
			}
			
		}else if(Application.platform == RuntimePlatform.Android){
            // On Android the image path goes to BodyManager, and this method does no matching.
            BodyManager.Instance.GetFaceData(texPath);
        }
	}

	public void LoadHeadConfig(String fdata){
        
        // Restarts the timer, so when this is reached from InitFKPImagePath the reported time
        // covers only matching and loading.
        oTime = new Stopwatch();
        oTime.Start();
        HeadConfigRes(fdata);
	}
    
    private void HeadConfigRes(string fdata) {
       TextAsset txtList=Resources.Load("FaceData/mainFace") as TextAsset;
	   string text = txtList.text.Trim();
	   // Each line holds one reference name; names are trimmed when used, which also removes any
	   // trailing carriage return left by splitting on '\n'.
	   faceconfigData = text.Split('\n');
		FindSimilarFaceData(fdata);
	}

    private IEnumerator HeadConfig(String fdata){
        string newpath= LoadManager.Instance.StreamingAssetsPath()
                + "/mainFace.txt";
        
        WWW www=new WWW(newpath);
        yield return www;
        if(string.IsNullOrEmpty(www.error)){
            string text=www.text;
            faceconfigData= text.Split('\n');
            Debug.Log(faceconfigData.Length);
            FindSimilarFaceData(fdata);
        }

    }
	

	private void FindSimilarFaceData(string data){
		FaceInfo? fi=FaceplusplusDataHandle.Instance.LoadFaceInfoFromStr(data);
		for(int i=0;i<faceconfigData.Length;i++){
            // Each listed name must have a TextAsset under Resources/FaceData holding that
            // reference face's data.
            TextAsset heads =Resources.Load("FaceData/" + faceconfigData[i].Trim()) as TextAsset;
            FaceInfo? fi1 = FaceplusplusDataHandle.Instance.SerializedTransData(heads.text);
            
			// All five parts compare the same pair of trans values, but each part is decided on
			// its own, so the chosen face and nose may come from different reference entries.
			double v = FaceplusplusDataHandle.Instance.GetLikeInfoByFaceFrame(fi.Value.trans,fi1.Value.trans);
			Debug.Log("**********Face="+v);
			if(v < similarityValue_Face || similarityValue_FaceName == null){
				similarityValue_Face = v;
				similarityValue_FaceName = faceconfigData[i].Trim() + ".assetbundle";
			}
			v= FaceplusplusDataHandle.Instance.GetLikeInfoByEye(fi.Value.trans,fi1.Value.trans);
			Debug.Log("Eye="+v);
			if(v < similarityValue_Eye || similarityValue_EyeName == null){
				similarityValue_Eye = v;
				similarityValue_EyeName = faceconfigData[i].Trim() + ".assetbundle";
			}
			v= FaceplusplusDataHandle.Instance.GetLikeInfoByEyebrow(fi.Value.trans,fi1.Value.trans);
			Debug.Log("Eyebrow="+v);
			if(v < similarityValue_Eyebrow || similarityValue_EyebrowName == null){
				similarityValue_Eyebrow = v;
				similarityValue_EyebrowName = faceconfigData[i].Trim() + ".assetbundle";
			}
			v= FaceplusplusDataHandle.Instance.GetLikeInfoByMouth(fi.Value.trans,fi1.Value.trans);
			Debug.Log("Mouth="+v);
			if(v < similarityValue_Mouth || similarityValue_MouthName == null){
				similarityValue_Mouth = v;
				similarityValue_MouthName = faceconfigData[i].Trim() + ".assetbundle";
			}
			v= FaceplusplusDataHandle.Instance.GetLikeInfoByNose(fi.Value.trans,fi1.Value.trans);
			Debug.Log("**********Nose="+v);
			if(v < similarityValue_Nose || similarityValue_NoseName == null){
				similarityValue_Nose = v;
				similarityValue_NoseName = faceconfigData[i].Trim() + ".assetbundle";
			}

			
		}
		// Loading starts only after every reference entry has been scored.
		StartCoroutine(InitHeadModel());
	}

    IEnumerator InitHeadModel()
    {

        UnityEngine.Debug.Log("模型没有骨骼，加入头部骨骼节点");

        UnityEngine.Debug.LogWarning("相似度 = " + similarityValue_Face);
        UnityEngine.Debug.LogWarning("脸 相似的文件是 = " + similarityValue_FaceName);
        // Each part is awaited before the next starts, so the face always loads first and becomes
        // the root in SetModel.
        yield return StartCoroutine(LoadHead("Face/" + ModelName(similarityValue_FaceName, "_lianxing.")));

        UnityEngine.Debug.LogWarning("相似度 = " + similarityValue_Eye);
        UnityEngine.Debug.LogWarning("眼睛 相似的文件是 = " + similarityValue_EyeName);
        yield return StartCoroutine(LoadHead("Eye/" + ModelName(similarityValue_EyeName, "_yanjing.")));


        UnityEngine.Debug.LogWarning("相似度 = " + similarityValue_Eyebrow);
        UnityEngine.Debug.LogWarning("眉毛 相似的文件是 = " + similarityValue_EyebrowName);
        yield return StartCoroutine(LoadHead("Eyebrow/" + ModelName(similarityValue_EyebrowName, "_meimao.")));

        UnityEngine.Debug.LogWarning("相似度 = " + similarityValue_Mouth);
        UnityEngine.Debug.LogWarning("嘴 相似的文件是 = " + similarityValue_MouthName);
		yield return StartCoroutine(LoadHead("Mouth/" + ModelName(similarityValue_MouthName, "_zui.")));

        UnityEngine.Debug.LogWarning("相似度 = " + similarityValue_Nose);
        UnityEngine.Debug.LogWarning("鼻子 相似的文件是 = " + similarityValue_NoseName);
		yield return StartCoroutine(LoadHead("Nose/" + ModelName(similarityValue_NoseName, "_bizi.")));

    }


    /// <summary>
    /// Inserts a part suffix between the base name and the extension: 'abc.assetbundle' with
    /// '_zui.' gives 'abc_zui.assetbundle'. Only the first two dot-separated pieces are used.
    /// </summary>
    string ModelName(string mName, string wg) {
        string[] sArray = mName.Split('.');
        return sArray[0] + wg + sArray[1];
    }

    IEnumerator LoadHead(String url){
		// StreamingAssetsPath already ends with a slash, giving e.g.
		// '.../assets/HeadModel/Mouth/abc_zui.assetbundle'.
		String newpath = LoadManager.Instance.StreamingAssetsPath()+"HeadModel/"+url ;

        UnityEngine.Debug.Log("模型路径：" + newpath);
		WWW www=new WWW(newpath);
		yield return www;
		if(string.IsNullOrEmpty(www.error)){
            if (www.isDone )
            {
                SetModel(www, url);
            }
		}else{
            UnityEngine.Debug.Log("加载失败！" + www.error);
		}
	}
    void SetModel(WWW www, String url)
    {
        // The part is instantiated before the bundle is unloaded; Unload(false) drops the bundle's
        // data but keeps objects already created from it.
        GameObject go = Instantiate(www.assetBundle.mainAsset) as GameObject;
        if (faceGameobject)
        {
            go.transform.parent = faceGameobject.transform;
            go.name = url;
        }
        else {
            faceGameobject = go;
            faceGameobject.name=url;
        }
        faceList.Add(go);
          www.assetBundle.Unload(false);
        // Five means one each of face, eye, eyebrow, mouth and nose; only then is the placeholder
        // hidden and the head shown.
        if (faceList.Count == 5)
        {
            currentFace.gameObject.SetActive(false);
            Transform[] child = faceGameobject.GetComponentsInChildren<Transform>();
            foreach (Transform tran in child)
            {
                // Accessing material gives the renderer its own material instance, so the shader
                // change does not alter the shared asset.
                if (tran.GetComponentInChildren<MeshRenderer>())
                {
                    MeshRenderer mr = tran.GetComponentInChildren<MeshRenderer>();

                    mr.material.shader = Shader.Find("PYL/Alpha");
                }
            }
			
			faceGameobject.gameObject.SetActive(true);
            // The assembled head moves under faceParent at a fixed local offset.
            faceGameobject.transform.parent = faceParent;
            faceGameobject.transform.localPosition= new Vector3(0, -1.377f, 0.009f);
            oTime.Stop();
            Debug.LogWarning("Load Head model 用时 = " + oTime.Elapsed.Seconds + "秒" + oTime.Elapsed.Milliseconds + "毫秒");
        }
    }

}
