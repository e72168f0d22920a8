using System;
using UnityEngine;
using System.Text;
using System.IO;
using System.Collections.Generic;
using LitJson;

public class FaceLandmark
{
	public string session_id;
	public List<Landmark> landmark = new List<Landmark>();
}

public class FaceDetect
{
	public int img_width;
	public int img_height;
	public string img_id;
	public string session_id;
	public string url;
	public List<FacePosition> facePosition = new List<FacePosition>();
}

public class FaceJsonData
{
	public FaceDetect faceJson = new FaceDetect ();
	public FaceLandmark faceLandmark = new FaceLandmark(); 
}

/// <summary>
/// face++ data handle
/// </summary>
public class FaceplusplusDataHandle
{
	protected static FaceplusplusDataHandle instance;

    private FaceplusplusDataHandle()
    {
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static FaceplusplusDataHandle Instance
    {
        get
        {
			// Created on first access, with no locking.
			if (instance == null) {
				instance = new FaceplusplusDataHandle ();
			}
			return instance;
        }
    }

    /// <summary>
    /// Loads the info.
    /// </summary>
    /// <returns>The face info.</returns>
    public FaceInfo? LoadFaceInfo(string path)
    {
        return LoadFaceInfoFromStr(LoadTextData(path));
    }

    public FaceInfo? LoadFaceInfoFromStr(string faceData)
    {
        return SerializedTransData(faceData);
    }

    /// <summary>
    /// Loads the text data.
    /// </summary>
    /// <returns>The text data.</returns>
    private string LoadTextData(string path)
    {
        StreamReader textStreamRead = null;
        string text = null;
        try
        {
			// Any failure here, including the gb2312 encoding lookup, returns null, which then
			// yields a null FaceInfo.
			textStreamRead = new StreamReader(path, Encoding.GetEncoding("gb2312"));
            text = textStreamRead.ReadToEnd();
        }
        catch (Exception)
        {
            return null;
        }
        textStreamRead.Close();
        textStreamRead.Dispose();
        return text;
    }

    /// <summary>
    /// Serializeds the trans data.
    /// </summary>
    /// <returns>The face info, or null if the data is invalid.</returns>
    /// <param name="data">Data.</param>
	public FaceInfo? SerializedTransData(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            return null;
        }

        // Tokens are read in pairs. The first pair is the anchor and the second is the box width
        // and height; the points start at token 4. An odd token count or fewer than 3 pairs returns null.
        var dataArray = data.Split(' ');
        var length = dataArray.Length / 2;
        if ((dataArray.Length % 2 != 0) || (length < 3))
        {
            return null;
        }

		var transInfo = new FaceInfo();
		var tranArray = new Trans[length - 2];
		var anchors = new Anchors ();
		// These parses throw on non-numeric tokens and follow the current culture's number format.
		anchors.x = float.Parse(dataArray[0]);
		anchors.y = float.Parse(dataArray[1]);
		transInfo.anchors = anchors;
		var faceRect = new FaceRect ();
		faceRect.width = int.Parse (dataArray [2]);
		faceRect.height = int.Parse (dataArray [3]);
		transInfo.rect = faceRect;
        for (var i = 0; i < tranArray.Length; i++)
        {
			var tran = new Trans();
            var index = i * 2 + 4;
			// Points become box-relative: anchor (100,50), box 200x100 and raw (150,100) give
			// (0.25, 0.5). A zero width or height yields infinity or NaN.
			tran.x = (float.Parse(dataArray[index]) - anchors.x) /faceRect.width;
			tran.y = (float.Parse(dataArray[index + 1]) - anchors.y)/faceRect.height;
            tranArray[i] = tran;
        }
        transInfo.trans = tranArray;
        return transInfo;
    }

    /// <summary>
    /// Gets the like info by face frame.
    /// </summary>
    /// <returns>The like info by face frame.</returns>
    /// <param name="transArray">Trans array.</param>
    /// <param name="targetTransArray">Target trans array.</param>
    public double GetLikeInfoByFaceFrame(Trans[] transArray, Trans[] targetTransArray)
    {
        return GetLikeInfoByPoint(1, 19, transArray, targetTransArray);
    }

    /// <summary>
    /// Gets the like info by eyebrow.
    /// </summary>
    /// <returns>The like info by eyebrow.</returns>
    /// <param name="transArray">Trans array.</param>
    /// <param name="targetTransArray">Target trans array.</param>
    public double GetLikeInfoByEyebrow(Trans[] transArray, Trans[] targetTransArray)
    {
		return GetLikeInfoByPoint(20, 36, transArray, targetTransArray);
    }

    /// <summary>
    /// Gets the like info by nose.
    /// </summary>
    /// <returns>The like info by nose.</returns>
    /// <param name="transArray">Trans array.</param>
    /// <param name="targetTransArray">Target trans array.</param>
    public double GetLikeInfoByNose(Trans[] transArray, Trans[] targetTransArray)
    {
        return GetLikeInfoByPoint(37, 47, transArray, targetTransArray);
    }

    /// <summary>
    /// Gets the like info by eye.
    /// </summary>
    /// <returns>The like info by eye.</returns>
    /// <param name="transArray">Trans array.</param>
    /// <param name="targetTransArray">Target trans array.</param>
    public double GetLikeInfoByEye(Trans[] transArray, Trans[] targetTransArray)
    {
		return GetLikeInfoByPoint(48, 68, transArray, targetTransArray);
    }

    /// <summary>
    /// Gets the like info by mouth.
    /// </summary>
    /// <returns>The like info by mouth.</returns>
    /// <param name="transArray">Trans array.</param>
    /// <param name="targetTransArray">Target trans array.</param>
    public double GetLikeInfoByMouth(Trans[] transArray, Trans[] targetTransArray)
    {
        // The mouth range needs arrays of at least 83 points.
        return GetLikeInfoByPoint(69, 83, transArray, targetTransArray);
    }

    /// <summary>
    /// Start and end are 1-based and inclusive, so 1..19 reads indices 0..18. Start must be at
    /// least 1. Returns -1 if the range is reversed, the arrays differ in length, or they hold
    /// fewer than end entries.
    /// </summary>
    private double GetLikeInfoByPoint(int startEqualsCount, int endEqualsCount, Trans[] transArray, Trans[] targetTransArray)
    {
        if (endEqualsCount < startEqualsCount || transArray.Length != targetTransArray.Length || transArray.Length < endEqualsCount)
        {
            return -1;
        }

        double diffPerData = 0;

        for (int i = startEqualsCount - 1; i < endEqualsCount; i++)
        {
            // This sums the distances between matching points, so 0 means identical and larger
            // means less alike. An offset of (0.3, 0.4) adds 0.5.
            diffPerData += Math.Sqrt(Math.Pow(transArray[i].x - targetTransArray[i].x, 2) + Math.Pow(transArray[i].y - targetTransArray[i].y, 2));
        }

        return diffPerData;
    }
}
