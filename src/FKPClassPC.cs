/*
 * Runs face key-point detection through the native FaceKeyPoint library and turns one image's
 * result into text. InitFKP passes the library its StreamingAssets/DLLData/ folder. Each
 * InitFKPImagePath call analyses one image file and rebuilds faceData, which GetFaceData returns.
 * Both steps time themselves with the shared Stopwatch and log the elapsed time.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using System.Diagnostics;
using FaceKeyPoint;




public class FKPClassPC
{
    //计时器
    Stopwatch oTime;
    int ret;
    string faceData = null;


    //FKP
    [DllImport("FaceKeyPoint", EntryPoint = "FKP_Initialize")]
    extern static int FKP_Initialize(string argv);

    [DllImport("FaceKeyPoint", EntryPoint = "FKP_ImagePath_Analyze")]
    extern static int FKP_ImagePath_Analyze(string texPath, ref FKPOutInfo pOutInfo);

    /// <summary>
    /// PC端使用，初始化人脸识别算法库
    /// </summary>
    public void InitFKP()
    {
        oTime = new Stopwatch();
        oTime.Start();
        string dataPath = Application.streamingAssetsPath + "/DLLData/";
        UnityEngine.Debug.Log("=======================" + dataPath);
        // A non-zero code is only logged, and nothing stops later analysis calls.
        ret = FKP_Initialize(dataPath);

        if (ret == 0)
        {
            UnityEngine.Debug.Log("FKP_Initialize 成功！！！" + ret);
        }
        else
        {
            UnityEngine.Debug.Log("FKP_Initialize 失败！！！");
        }
        oTime.Stop();
        UnityEngine.Debug.LogWarning("InitFKP 用时 = " + (int)oTime.Elapsed.TotalSeconds + "秒" + oTime.Elapsed.Milliseconds + "毫秒");

    }
    /// <summary>
    /// PC端使用， 初始化算法，进行静态图片中的人脸检测
    /// </summary>
    public void InitFKPImagePath(string texPath)
    {
        oTime = new Stopwatch();
        oTime.Start();
        UnityEngine.Debug.Log("图片路径*" + texPath);
        //n_face初始化
        FKPOutInfo n_face = new FKPOutInfo();
        ret = FKP_ImagePath_Analyze(texPath, ref n_face);
        // Cleared first, so a failed or faceless image never leaves the previous image's data
        // behind.
        faceData = null;
        if (ret != 0)
        {
            UnityEngine.Debug.Log("-----FKP_ImagePath_Analyze-----算法执行失败--------！" + texPath);
        }
        else
        {
            // A successful call can still report no valid points, and then faceData stays null.
            if (n_face.nPointValid == 1)
            {
                //脸部区域范围： 将脸型区域在照片中位置传到landMark对象中
                CvPoint point2_lt, point2_rb;
                // Converts the rectangle to corners: x=10, y=20, width=100, height=120 gives 10 20
                // 110 140.
                point2_lt.x = n_face.faceRect.x;
                point2_lt.y = n_face.faceRect.y;
                point2_rb.x = n_face.faceRect.x + n_face.faceRect.width;
                point2_rb.y = n_face.faceRect.y + n_face.faceRect.height;
                UnityEngine.Debug.Log("脸型区域在照片位置是=" + point2_lt.x + "***" + point2_lt.y);
                UnityEngine.Debug.Log("脸型区域是=" + point2_rb.x + "***" + point2_rb.y);
                // Appending to the null string works because C# concatenation treats null as
                // empty.
                faceData += point2_lt.x;
                faceData += " " + point2_lt.y;
                faceData += " " + point2_rb.x;
                faceData += " " + point2_rb.y;

                // 68 x/y pairs follow the 4 corner values, so the string holds 140 space-separated
                // integers in all.
                for (int i = 0; i < 68; i++)
                {
                    faceData += " " + n_face.points[i].x;
                    faceData += " " + n_face.points[i].y;
                }
            }
            UnityEngine.Debug.Log("----FKP_ImagePath_Analyze------算法执行成功--------！");
        }

        oTime.Stop();
        UnityEngine.Debug.LogWarning("InitFKPImagePath 用时 = " + oTime.Elapsed.Seconds + "秒" + oTime.Elapsed.Milliseconds + "毫秒");
    }
    /// <summary>
    /// Null until an analysis succeeds with valid points.
    /// </summary>
    public string GetFaceData()
    {
        return faceData;
    }

  
}
