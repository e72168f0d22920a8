using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Test : MonoBehaviour
{

    private void Start()
    {

        string headModelPath = Application.streamingAssetsPath + "/HeadModel/";
        DirectoryInfo dir = new DirectoryInfo(headModelPath);
        // Only one level down is visited, so files directly in HeadModel and in deeper folders are
        // skipped. A missing HeadModel folder makes GetDirectories throw.
        DirectoryInfo[] dirInfoArray = dir.GetDirectories();
        foreach (DirectoryInfo subDir in dirInfoArray)
        {
            FileInfo[] fileInfoArray = subDir.GetFiles();
            foreach (FileInfo file in fileInfoArray)
            {

                string md5HashCode = GetMD5HashFromFile(subDir + "/" + file.Name);
                Debug.Log("file name = " + file.Name + "************ file madf = " + md5HashCode);

                string sha1str = ComputeSHA1(subDir + "/" + file.Name);
                Debug.Log("file name = " + file.Name + "************ file sha1str = " + sha1str);

                Debug.Log("创建时间：" + file.CreationTime.ToString() + "写入文件的时间" + file.LastWriteTime + "访问的时间" + file.LastAccessTime);
                Debug.Log("***************");
            }
        }
    }

    private void Update()
    {
    }

    public void loadResource()
    {
        StartCoroutine(loadCloth());
    }

    public string _loadPath
    {
        get
        {
            return "file://" + Application.persistentDataPath;
        }
    }

    //配置文件Clothconfig.json路径
    public string PathCloth
    {
        get
        {
            return _loadPath + "/clothConfig.json";
        }
    }

    #region loadFuntion

    IEnumerator loadCloth()
    {
        Debug.Log(PathCloth);
        WWW www = new WWW(PathCloth);
        // Yielding the WWW suspends the coroutine until the request finishes.
        yield return www;
        Debug.Log(www.text);
        Debug.Log("111");
        if (www.isDone)
        {
            Debug.Log("222");
        }
        Debug.Log(www.text);
        // Success is judged only by an empty or null error string.
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("加载json文件成功!");
        }
        else
        {
            Debug.Log("加载json文件错误!");
        }
    }


    public string GetMD5HashFromFile(string fileName)
    {
        try
        {
            FileStream file = new FileStream(fileName, System.IO.FileMode.Open);
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(file);
            file.Close();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                // Two lowercase hex digits per byte: MD5's 16 bytes become 32 characters, and byte
                // 10 becomes "0a".
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (Exception ex)
        {
            // Any failure is rethrown as a plain Exception that carries only the original message.
            throw new Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
        }
    }

    public string ComputeSHA1(string fileName)
    {
        // Stays empty when the file is missing, so the caller gets an empty string rather than an
        // exception.
        string hashSHA1 = string.Empty;
        //检查文件是否存在，如果文件存在则进行计算，否则返回空值
        if (File.Exists(fileName))
        {
            // FileShare.Read lets other readers open the file while it is being hashed.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                //计算文件的SHA1值
                SHA1 cal = SHA1.Create();
                byte[] hashBytes = cal.ComputeHash(fs);
                cal.Clear();
                //将字节数组转换成十六进制的字符串形式
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    // SHA-1's 20 bytes give a 40-character lowercase hex string.
                    sb.Append(hashBytes[i].ToString("x2"));
                }
                hashSHA1 = sb.ToString();
            }
        }
        return hashSHA1;
    }
    #endregion
}
