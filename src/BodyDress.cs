using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dresses the body from the cloth and face lists that LoadManager loads.
/// </summary>
public class BodyDress : MonoBehaviour
{
    private static BodyDress _instance;

    public ClothData[] cloths;
    public int _maxIndex;
    public FaceData[] faceData;
    public int _maxFaceIndex;

    private int index = -1;
    private int faceIndex = -1;
    // What each part wears now.
    private Dictionary<string, GameObject> worn = new Dictionary<string, GameObject>();

    public static BodyDress Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BodyDress>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Moves to the next cloth entry and the next face entry, each wrapping at its count, and wears
    /// them. A list that is not loaded yet is skipped.
    /// </summary>
    public void DressNext()
    {
        if (_maxIndex > 0)
        {
            index = (index + 1) % _maxIndex;
            StartCoroutine(Wear("cloth", cloths[index].cloth));
            StartCoroutine(Wear("shoe", cloths[index].shoe));
        }
        if (_maxFaceIndex > 0)
        {
            faceIndex = (faceIndex + 1) % _maxFaceIndex;
            StartCoroutine(Wear("face", faceData[faceIndex].face));
            StartCoroutine(Wear("eye", faceData[faceIndex].eye));
            StartCoroutine(Wear("nose", faceData[faceIndex].nose));
            StartCoroutine(Wear("mouth", faceData[faceIndex].mouth));
        }
    }

    private IEnumerator Wear(string part, string bundleName)
    {
        WWW www = new WWW(LoadManager.Path + bundleName);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(part + ": " + bundleName + "加载失败!");
            yield break;
        }
        GameObject go = Instantiate(www.assetBundle.mainAsset) as GameObject;
        www.assetBundle.Unload(false);
        go.transform.parent = transform;
        GameObject old;
        if (worn.TryGetValue(part, out old))
        {
            Destroy(old);
        }
        worn[part] = go;
    }
}
