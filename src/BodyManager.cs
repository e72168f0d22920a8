using UnityEngine;

/// <summary>
/// Hands a photo of the body's user on to the scene's SimpleFaceData.
/// </summary>
public class BodyManager : MonoBehaviour
{
    private static BodyManager _instance;

    public static BodyManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BodyManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The photo just taken goes to SimpleFaceData, which turns it into a head.
    /// </summary>
    public void ShotPhotoComplete(string filePath)
    {
        FindObjectOfType<SimpleFaceData>().InitFKPImagePath(filePath);
    }

    /// <summary>
    /// Android: the key points come from the library without InitFKP, and go to LoadHeadConfig when there are any.
    /// </summary>
    public void GetFaceData(string texPath)
    {
        SingletonProvider<FKPClassPC>.Instance.InitFKPImagePath(texPath);
        string result = SingletonProvider<FKPClassPC>.Instance.GetFaceData();
        if (!string.IsNullOrEmpty(result))
        {
            FindObjectOfType<SimpleFaceData>().LoadHeadConfig(result);
        }
    }
}
