/*
 * Uploads face photos or face ids to a remote face-detection web service through Unity's WWW
 * coroutines. The JSON replies become the detection, position and landmark objects held by the
 * FaceJsonData singleton, and the landmark coordinates can be saved as a text file. The binary
 * POST overload fills face positions through ParseDetectJson, and LANDMARK then fetches and parses
 * the landmarks of one face id. FaceTokenV3POST uploads a photo and only reports through IsFace
 * whether any face came back; ParseFaceTokenV3 must be called afterwards to parse the reply left
 * in strResult. Every parsed point is also appended by FaceVec to the space-separated string
 * faceValue, which uploads reset and which GetFaceData returns and WriteTxt saves. The coroutines
 * only store results in fields, so callers must wait for a request to finish before reading them.
 */
using LitJson;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One shared instance holds the state of the latest request. strResult, faceValue, faceTexName,
/// isWriteTxt and isFaceBoo are overwritten by whichever coroutine ran last. Starting a second
/// upload before the first one's results are read therefore replaces those results.
/// </summary>
public class JsonDataRead : MonoSingleton<JsonDataRead>
{
    public JsonDataRead() { }
    /// <summary>
    /// Raw text of the latest reply, or an error string whose form depends on the path. The form
    /// POSTs and LANDMARK store "error :" plus the message, the binary POST stores just "error",
    /// and FaceTokenV3POST stores the bare message. ParseFaceTokenV3 reads this field, so it must
    /// hold a successful V3 reply when that method runs.
    /// </summary>
    string strResult = string.Empty;

    /// <summary>
    /// Added as the api_key field of every form this class posts; FACE_SECRET goes with it as
    /// api_secret.
    /// </summary>
    string FACE_KEY = "YOUR_FACE_API_KEY";
    string FACE_SECRET = "YOUR_FACE_API_SECRET";

    /// <summary>
    /// Endpoint used only by FaceTokenV3POST. Its reply carries image_id and a "faces" array, which
    /// is the shape ParseFaceTokenV3 reads.
    /// </summary>
    string DetectV3 = "https://api-cn.faceplusplus.com/facepp/v3/detect";

    /// <summary>
    /// Endpoint shared by all three POST overloads. Only the binary overload parses the reply,
    /// through ParseDetectJson, which reads img_width, img_height, img_id, session_id and a "face"
    /// array.
    /// </summary>
    string URL_DETECT = "https://apicn.faceplusplus.com/v2/detection/detect?";
    /// <summary>
    /// Endpoint used only by LANDMARK. ParseLandmarkJson expects session_id and a "result" array in
    /// its reply.
    /// </summary>
    string URL_Landmark = "https://apicn.faceplusplus.com/v2/detection/landmark?";

    /// <summary>
    /// Landmark coordinates as one space-separated string built by FaceVec in call order, e.g. "85
    /// 120 200 200 ...". Null means nothing has been appended since the last reset. The binary POST
    /// sets it to "error" when its upload fails.
    /// </summary>
    private string faceValue;
    /// <summary>
    /// Name of the last uploaded image. The text before its first '.' becomes the .txt file name,
    /// e.g. "face.01.png" gives "face.txt".
    /// </summary>
    private string faceTexName;
    /// <summary>
    /// Set by FaceTokenV3POST and read only by ParseFaceTokenV3, which uses it to decide whether to
    /// save faceValue. ParseLandmarkJson saves regardless of it.
    /// </summary>
    private bool isWriteTxt;

    /// <summary>
    /// True only after a V3 reply parsed and listed at least one face. It starts false and is not
    /// cleared when a new V3 upload begins, so it keeps the previous answer until the new reply
    /// arrives.
    /// </summary>
    private bool isFaceBoo;

    /// <summary>
    /// Starts the coroutine and returns at once. The reply lands in strResult later, so nothing is
    /// available right after this call. StartCoroutine needs this component's GameObject to be
    /// active.
    /// </summary>
    public void Post(Dictionary<string, string> post)
    {
        StartCoroutine(POST(post));
    }

    /// <summary>
    /// Same fire-and-forget pattern, sending a single extra form field.
    /// </summary>
    public void Post(string key, string value)
    {
        StartCoroutine(POST(key, value));
    }

    /// <summary>
    /// Starts the binary upload. When it finishes, FaceJsonData's facePosition holds the detected
    /// faces, or faceValue is "error".
    /// </summary>
    public void Post(string key, byte[] bytes, string name, string type)
    {
        StartCoroutine(POST(key , bytes, name , type));
    }

    /// <summary>
    /// The fixed fields go in first and the caller's pairs after them. WWWForm.AddField appends, so
    /// a caller key that matches one of the fixed names is sent twice instead of replacing it.
    /// </summary>
    public IEnumerator POST(Dictionary<string, string> post)
    {
        WWWForm form = new WWWForm();
        form.AddField("api_key", FACE_KEY);
        form.AddField("api_secret", FACE_SECRET);
        // The face_id and type are constants, so every call of this overload sends the same values
        // for them.
        form.AddField("face_id", "3f3c3b5d19630a897f15a516e862a1fb");
        form.AddField("type", "83p");

        // An empty dictionary sends only the fixed fields.
        foreach (var item in post)
        {
            form.AddField(item.Key, item.Value);
        }

        // Passing a form makes WWW send a POST request instead of a GET.
        WWW www = new WWW(URL_DETECT, form);

        // Yielding the WWW suspends the coroutine until the request completes, so error and text
        // are final on the next line.
        yield return www;

        // A non-null error wins even if a body came back; the text is read only on success.
        if (www.error != null)
        {
            strResult = "error :" + www.error;
        }
        else
        {
            strResult = www.text;
        }

        // Both outcomes are logged, but nothing is parsed, so callers must read strResult
        // themselves.
        Debug.Log(strResult);
    }

    /// <summary>
    /// Sends one caller field. Unlike the dictionary overload it adds no fixed face_id or type and
    /// does not log, so strResult is its only output.
    /// </summary>
    public IEnumerator POST(string key,string value)
    {
        WWWForm form = new WWWForm();

        form.AddField("api_key", FACE_KEY);
        form.AddField("api_secret", FACE_SECRET);
        form.AddField(key, value);
        WWW www = new WWW(URL_DETECT, form);

        yield return www;

        if (www.error != null)
        {
            strResult = "error :" + www.error;
        }
        else
        {
            strResult = www.text;
        }
    }

    /// <summary>
    /// Uploads image bytes as a multipart file field named by key, using name and type as the file
    /// name and MIME type. On success the reply goes through ParseDetectJson. On failure both
    /// strResult and faceValue become "error", so GetFaceData reports the failure too.
    /// </summary>
    public IEnumerator POST(string key, byte[] bytes, string name, string type)
    {
        Debug.Log("提交 二进制图片 数据");
        // Stored before the upload so ParseLandmarkJson can later name its .txt file after this
        // image.
        faceTexName = name;
        // A new image starts a fresh list, as in FaceTokenV3POST.
        faceValue = null;
        WWWForm form = new WWWForm();
        form.AddField("api_key", FACE_KEY);
        form.AddField("api_secret", FACE_SECRET);
        // AddBinaryData turns the form into multipart data; key names the form field that carries
        // the bytes.
        form.AddBinaryData(key, bytes, name, type);
        WWW www = new WWW(URL_DETECT, form);

        yield return www;

        if (www.error != null)
        {
            strResult = "error";
            // faceValue was cleared above, so after a failure it holds exactly "error" rather than
            // old numbers followed by it.
            faceValue = "error";
        }
        else
        {
            strResult = www.text;

            // A reply that is not the expected JSON, or that lacks a field ParseDetectJson reads,
            // throws inside the coroutine and stops it there. FaceJsonData is then left partly
            // updated.
            ParseDetectJson(strResult);
        }
    }

    ////V3的token调用
    public IEnumerator FaceTokenV3POST(byte[] bytes,string texName, bool isWrite)
    {
        // Stores the write flag and image name, clears faceValue and strResult, then sends the
        // bytes with landmarks requested. The coroutine only decides isFaceBoo; the landmarks stay
        // in strResult until ParseFaceTokenV3 is called. A caller therefore waits for this
        // coroutine, for example by yielding on it, before checking IsFace and parsing.
        isWriteTxt = isWrite;
        Debug.Log("提交 二进制图片 数据");
        faceTexName = texName;
        faceValue = null;
        // Cleared so that an earlier reply cannot be taken for this one while the request is still
        // pending.
        strResult = null;
        WWWForm form = new WWWForm();
        form.AddField("api_key", FACE_KEY);
        form.AddField("api_secret", FACE_SECRET);
        // No file name or MIME type is passed, so Unity's defaults for AddBinaryData apply; the
        // bytes travel in the image_file field.
        form.AddBinaryData("image_file", bytes);
        // Requests landmarks in the reply; ParseFaceTokenV3 later reads them from each face's
        // landmark object.
        form.AddField("return_landmark", "1" );
        // Goes to the V3 endpoint, not URL_DETECT. The reply shape differs, which is why it has
        // its own parser.
        WWW www = new WWW(DetectV3, form);

        yield return www;


        // After yield return www the request has finished, so this is the normal path.
        if (www.isDone)
        {
            if (www.error != null)
            {
                // Stores the bare error text, without the "error :" prefix the other paths add.
                // isFaceBoo false tells callers not to parse it.
                strResult = www.error;
                isFaceBoo = false;
            }
            else
            {
                // Kept in strResult so that ParseFaceTokenV3 can parse the same text again later.
                strResult = www.text;
                // This pass only counts faces; the full parse happens in ParseFaceTokenV3.
                JsonData fjson = JsonMapper.ToObject(strResult);
                // A reply without a "faces" key throws here, which ends the coroutine and leaves
                // isFaceBoo at its earlier value.
                JsonData face = fjson["faces"];
                // An empty array gives false, e.g. {"faces": []} for a photo with no detected
                // face.
                if (face.Count != 0)
                {
                    isFaceBoo = true;
                    Debug.Log("识别成功！！！");
                }
                else
                {
                    isFaceBoo = false;
                    Debug.Log("识别失败！！！");
                }
            }
        }
    }

    /// <summary>
    /// Reports the outcome of the last finished V3 upload. It is false before any upload, after an
    /// error, and when no face was found.
    /// </summary>
    public bool IsFace()
    {
        return isFaceBoo;
    }

    /// <summary>
    /// Parses the V3 reply stored in strResult. It replaces faceJson with a new FaceDetect that
    /// holds only img_id, rebuilds the landmark list with one Landmark per face, and appends each
    /// face's rectangle and points to faceValue. Call it only after FaceTokenV3POST has finished
    /// and IsFace is true, because on the error path strResult is plain error text rather than
    /// JSON.
    /// </summary>
    public void ParseFaceTokenV3()
    {
        Debug.Log(strResult);
        // faceJson is replaced, so any earlier FaceDetect and the values ParseDetectJson stored in
        // it are dropped.
        SingletonProvider<FaceJsonData>.Instance.faceJson = new FaceDetect();
        // The V3 reply names the id image_id, whereas the older detect reply read by
        // ParseDetectJson uses img_id.
        JsonData fjson = JsonMapper.ToObject(strResult);
        SingletonProvider<FaceJsonData>.Instance.faceJson.img_id = fjson["image_id"].ToString();

        // A new list is created rather than cleared, so a reference to the old list taken earlier
        // still sees the previous faces.
        SingletonProvider<FaceJsonData>.Instance.faceLandmark.landmark = new List<Landmark>();

        // With several faces, faceValue holds them back to back in array order, and each face's
        // block starts with its own rectangle.
        JsonData faces = fjson["faces"];
        for (int i = 0; i < faces.Count; i++)
        {
            Landmark lm = new Landmark();
            // x and y are reused for every point. Each pair is stored on lm and passed to FaceVec
            // before the next pair overwrites it.
            float x = 0;
            float y = 0;

            //位置描述
            x = float.Parse(faces[i]["face_rectangle"]["left"].ToString());
            // The rectangle is passed as (left, top), then (width, height). The text therefore
            // starts "left top width height" before the landmark pairs, e.g. "85 120 200 200 ...".
            y = float.Parse(faces[i]["face_rectangle"]["top"].ToString());
            // FaceVec appends in call order, so this sequence fixes the layout of the text file.
            // Each face gives 2 rectangle pairs, then 84 point pairs, which is 172 numbers in all.
            FaceVec(x, y);
            // Width and height travel as the second pair, in the same number format as the points.
            x = float.Parse(faces[i]["face_rectangle"]["width"].ToString());
            y = float.Parse(faces[i]["face_rectangle"]["height"].ToString());
            FaceVec(x, y);
            // The contour runs from left1 to left9, then the chin, then from right9 back to
            // right1. Any missing key throws, and float.Parse throws on text it cannot read as a
            // number. Either ends the parse partway, with earlier faces in the list and faceValue
            // partly filled.
            x = float.Parse(faces[i]["landmark"]["contour_left1"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_left1"]["y"].ToString());
            // lm keeps each value under its name, while the text keeps only the order, so the two
            // must stay in step if a point is added or moved.
            lm.contour_left1 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_left2"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_left2"]["y"].ToString());
            lm.contour_left2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_left3"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_left3"]["y"].ToString());
            lm.contour_left3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_left4"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_left4"]["y"].ToString());
            lm.contour_left4 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_left5"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_left5"]["y"].ToString());
            lm.contour_left5 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_left6"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_left6"]["y"].ToString());
            lm.contour_left6 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_left7"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_left7"]["y"].ToString());
            lm.contour_left7 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_left8"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_left8"]["y"].ToString());
            lm.contour_left8 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_left9"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_left9"]["y"].ToString());
            lm.contour_left9 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_chin"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_chin"]["y"].ToString());
            lm.contour_chin = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_right9"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_right9"]["y"].ToString());
            lm.contour_right9 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_right8"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_right8"]["y"].ToString());
            lm.contour_right8 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_right7"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_right7"]["y"].ToString());
            lm.contour_right7 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_right6"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_right6"]["y"].ToString());
            lm.contour_right6 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_right5"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_right5"]["y"].ToString());
            lm.contour_right5 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_right4"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_right4"]["y"].ToString());
            lm.contour_right4 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_right3"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_right3"]["y"].ToString());
            lm.contour_right3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_right2"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_right2"]["y"].ToString());
            lm.contour_right2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["contour_right1"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["contour_right1"]["y"].ToString());
            lm.contour_right1 = new Vector2(x, y);
            FaceVec(x, y);
            // Eyebrows come next: 8 points for the left brow, then 8 for the right. Each brow goes
            // corner, upper quarter, upper middle, upper quarter, corner, then back along the
            // lower edge.
            x = float.Parse(faces[i]["landmark"]["left_eyebrow_left_corner"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eyebrow_left_corner"]["y"].ToString());
            lm.left_eyebrow_left_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eyebrow_upper_left_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eyebrow_upper_left_quarter"]["y"].ToString());
            lm.left_eyebrow_upper_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eyebrow_upper_middle"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eyebrow_upper_middle"]["y"].ToString());
            lm.left_eyebrow_upper_middle = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eyebrow_upper_right_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eyebrow_upper_right_quarter"]["y"].ToString());
            lm.left_eyebrow_upper_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eyebrow_right_corner"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eyebrow_right_corner"]["y"].ToString());
            lm.left_eyebrow_right_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eyebrow_lower_right_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eyebrow_lower_right_quarter"]["y"].ToString());
            lm.left_eyebrow_lower_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eyebrow_lower_middle"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eyebrow_lower_middle"]["y"].ToString());
            lm.left_eyebrow_lower_middle = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eyebrow_lower_left_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eyebrow_lower_left_quarter"]["y"].ToString());
            lm.left_eyebrow_lower_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eyebrow_left_corner"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eyebrow_left_corner"]["y"].ToString());
            lm.right_eyebrow_left_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eyebrow_upper_left_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eyebrow_upper_left_quarter"]["y"].ToString());
            lm.right_eyebrow_upper_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eyebrow_upper_middle"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eyebrow_upper_middle"]["y"].ToString());
            lm.right_eyebrow_upper_middle = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eyebrow_upper_right_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eyebrow_upper_right_quarter"]["y"].ToString());
            lm.right_eyebrow_upper_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eyebrow_right_corner"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eyebrow_right_corner"]["y"].ToString());
            lm.right_eyebrow_right_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eyebrow_lower_right_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eyebrow_lower_right_quarter"]["y"].ToString());
            lm.right_eyebrow_lower_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eyebrow_lower_middle"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eyebrow_lower_middle"]["y"].ToString());
            lm.right_eyebrow_lower_middle = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eyebrow_lower_left_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eyebrow_lower_left_quarter"]["y"].ToString());
            lm.right_eyebrow_lower_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            //鼻
            x = float.Parse(faces[i]["landmark"]["nose_contour_left1"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["nose_contour_left1"]["y"].ToString());
            lm.nose_contour_left1 = new Vector2(x, y);
            // The nose gives 10 points. They run from the left contour through nose_left, the
            // lower middle and the tip, then across to the right contour.
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["nose_contour_left2"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["nose_contour_left2"]["y"].ToString());
            lm.nose_contour_left2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["nose_left"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["nose_left"]["y"].ToString());
            lm.nose_left = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["nose_contour_left3"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["nose_contour_left3"]["y"].ToString());
            lm.nose_contour_left3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["nose_contour_lower_middle"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["nose_contour_lower_middle"]["y"].ToString());
            lm.nose_contour_lower_middle = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["nose_tip"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["nose_tip"]["y"].ToString());
            lm.nose_tip = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["nose_contour_right3"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["nose_contour_right3"]["y"].ToString());
            lm.nose_contour_right3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["nose_right"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["nose_right"]["y"].ToString());
            lm.nose_right = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["nose_contour_right2"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["nose_contour_right2"]["y"].ToString());
            lm.nose_contour_right2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["nose_contour_right1"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["nose_contour_right1"]["y"].ToString());
            lm.nose_contour_right1 = new Vector2(x, y);
            FaceVec(x, y);
            //眼睛
            x = float.Parse(faces[i]["landmark"]["left_eye_left_corner"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eye_left_corner"]["y"].ToString());
            lm.left_eye_left_corner = new Vector2(x, y);
            // The eyes give 10 points each, left eye first. Each goes from the left corner along
            // the upper edge to the pupil and right corner, then back along the lower edge, with
            // the center between the lower quarter and the bottom.
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eye_upper_left_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eye_upper_left_quarter"]["y"].ToString());
            lm.left_eye_upper_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eye_top"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eye_top"]["y"].ToString());
            lm.left_eye_top = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eye_upper_right_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eye_upper_right_quarter"]["y"].ToString());
            lm.left_eye_upper_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eye_pupil"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eye_pupil"]["y"].ToString());
            lm.left_eye_pupil = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eye_right_corner"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eye_right_corner"]["y"].ToString());
            lm.left_eye_right_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eye_lower_right_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eye_lower_right_quarter"]["y"].ToString());
            lm.left_eye_lower_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eye_center"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eye_center"]["y"].ToString());
            lm.left_eye_center = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eye_bottom"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eye_bottom"]["y"].ToString());
            lm.left_eye_bottom = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["left_eye_lower_left_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["left_eye_lower_left_quarter"]["y"].ToString());
            lm.left_eye_lower_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eye_left_corner"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eye_left_corner"]["y"].ToString());
            lm.right_eye_left_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eye_upper_left_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eye_upper_left_quarter"]["y"].ToString());
            lm.right_eye_upper_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eye_top"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eye_top"]["y"].ToString());
            lm.right_eye_top = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eye_upper_right_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eye_upper_right_quarter"]["y"].ToString());
            lm.right_eye_upper_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eye_pupil"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eye_pupil"]["y"].ToString());
            lm.right_eye_pupil = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eye_right_corner"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eye_right_corner"]["y"].ToString());
            lm.right_eye_right_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eye_lower_right_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eye_lower_right_quarter"]["y"].ToString());
            lm.right_eye_lower_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eye_center"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eye_center"]["y"].ToString());
            lm.right_eye_center = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eye_bottom"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eye_bottom"]["y"].ToString());
            lm.right_eye_bottom = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["right_eye_lower_left_quarter"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["right_eye_lower_left_quarter"]["y"].ToString());
            lm.right_eye_lower_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            //嘴
            x = float.Parse(faces[i]["landmark"]["mouth_left_corner"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_left_corner"]["y"].ToString());
            lm.mouth_left_corner = new Vector2(x, y);
            // The mouth makes 19 FaceVec calls in the order written here. A reader of the text
            // file must follow the same order, because the numbers carry no names.
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_upper_lip_left_contour2"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_upper_lip_left_contour2"]["y"].ToString());
            lm.mouth_upper_lip_left_contour2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_upper_lip_left_contour1"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_upper_lip_left_contour1"]["y"].ToString());
            lm.mouth_upper_lip_left_contour1 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_upper_lip_top"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_upper_lip_top"]["y"].ToString());
            lm.mouth_upper_lip_top = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_upper_lip_right_contour1"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_upper_lip_right_contour1"]["y"].ToString());
            lm.mouth_upper_lip_right_contour1 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_upper_lip_right_contour2"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_upper_lip_right_contour2"]["y"].ToString());
            lm.mouth_upper_lip_right_contour2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_right_corner"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_right_corner"]["y"].ToString());
            lm.mouth_right_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_right_corner"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_right_corner"]["y"].ToString());
            lm.mouth_right_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_lower_lip_right_contour1"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_lower_lip_right_contour1"]["y"].ToString());
            lm.mouth_lower_lip_right_contour1 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_lower_lip_right_contour2"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_lower_lip_right_contour2"]["y"].ToString());
            lm.mouth_lower_lip_right_contour2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_upper_lip_right_contour3"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_upper_lip_right_contour3"]["y"].ToString());
            lm.mouth_upper_lip_right_contour3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_lower_lip_right_contour3"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_lower_lip_right_contour3"]["y"].ToString());
            lm.mouth_lower_lip_right_contour3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_upper_lip_bottom"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_upper_lip_bottom"]["y"].ToString());
            lm.mouth_upper_lip_bottom = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_lower_lip_top"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_lower_lip_top"]["y"].ToString());
            lm.mouth_lower_lip_top = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_lower_lip_bottom"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_lower_lip_bottom"]["y"].ToString());
            lm.mouth_lower_lip_bottom = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_lower_lip_left_contour3"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_lower_lip_left_contour3"]["y"].ToString());
            lm.mouth_lower_lip_left_contour3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_lower_lip_left_contour2"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_lower_lip_left_contour2"]["y"].ToString());
            lm.mouth_lower_lip_left_contour2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_upper_lip_left_contour3"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_upper_lip_left_contour3"]["y"].ToString());
            lm.mouth_upper_lip_left_contour3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(faces[i]["landmark"]["mouth_lower_lip_left_contour1"]["x"].ToString());
            y = float.Parse(faces[i]["landmark"]["mouth_lower_lip_left_contour1"]["y"].ToString());
            lm.mouth_lower_lip_left_contour1 = new Vector2(x, y);
            FaceVec(x, y);
            // A face is added only after all its points have parsed, so a face whose parse throws
            // never reaches the list.
            SingletonProvider<FaceJsonData>.Instance.faceLandmark.landmark.Add(lm);
        }

        // Saving is optional on this path and is controlled by the isWrite argument given to
        // FaceTokenV3POST.
        if (isWriteTxt)
        {
            // The file is named after FaceTokenV3POST's texName. If the reply held no faces,
            // faceValue is still null at this point.
            WriteTxt(faceTexName.Split('.')[0] + ".txt", faceValue);
        }

    }

    /// <summary>
    /// Scales a point given in percent of the image into pixel coordinates of tex. For example,
    /// (50, 25) on a 200x400 texture gives (100, 100). No clamping is done, so values above 100
    /// land outside the texture.
    /// </summary>
    Vector2 TexPointPos(Vector2 vec, Texture2D tex)
	{
        Vector2 pos = Vector2.zero;
        pos.x = (vec.x / 100f) * tex.width;
        pos.y = (vec.y / 100f) * tex.height;
        return pos;
    }

    /// <summary>
    /// Returns the accumulated coordinate string. It is null before any point of the current upload
    /// has been parsed, "error" after a failed binary upload, and otherwise the space-separated
    /// numbers.
    /// </summary>
    public string GetFaceData()
    {
        return faceValue;
    }


    /// <summary>
    /// 解析识别 照片 五官数据 
    /// </summary>
    public void ParseDetectJson(string va)
    {

        // Fills a new FaceDetect from the older detect reply: image size, img_id and session_id
        // from the top level, then one FacePosition per entry in "face". Each entry gets age,
        // gender, race and smiling, plus the position points. It does not touch faceValue or the
        // landmark list; those come from a separate LANDMARK request per face_id.
        Debug.Log("解析 五官数据");
        SingletonProvider<FaceJsonData>.Instance.faceJson = new FaceDetect();
        JsonData fjson = JsonMapper.ToObject(va);
        // The explicit int cast on JsonData only works when the JSON value is an integer; a value
        // written as 640.0 throws.
        SingletonProvider<FaceJsonData>.Instance.faceJson.img_width = (int)(fjson["img_width"]);
        SingletonProvider<FaceJsonData>.Instance.faceJson.img_height = (int)(fjson["img_height"]);
        SingletonProvider<FaceJsonData>.Instance.faceJson.img_id = fjson["img_id"].ToString();
        // session_id goes on faceJson here. ParseLandmarkJson stores its own session_id on
        // faceLandmark instead.
        SingletonProvider<FaceJsonData>.Instance.faceJson.session_id = fjson["session_id"].ToString();

        // An empty "face" array leaves facePosition with no entries, while the image fields above
        // are still set.
        JsonData faces = fjson["face"];
        for (int i = 0; i < faces.Count; i++)
        {
            FacePosition fpos = new FacePosition();
            // Attribute values are kept as their JSON text through ToString, e.g. an age of 25
            // becomes "25".
            fpos.age = faces[i]["attribute"]["age"]["value"].ToString();
            fpos.gender = faces[i]["attribute"]["gender"]["value"].ToString();
            fpos.race = faces[i]["attribute"]["race"]["value"].ToString();
            fpos.smiling = faces[i]["attribute"]["smiling"]["value"].ToString();

            // Coordinates are parsed as floats and stored as given, without scaling to pixels.
            float x = float.Parse(faces[i]["position"]["center"]["x"].ToString());
            float y = float.Parse(faces[i]["position"]["center"]["y"].ToString());
            fpos.center = new Vector2(x, y);
            x = float.Parse(faces[i]["position"]["eye_left"]["x"].ToString());
            y = float.Parse(faces[i]["position"]["eye_left"]["y"].ToString());
            fpos.eye_left = new Vector2(x, y);
            x = float.Parse(faces[i]["position"]["eye_right"]["x"].ToString());
            y = float.Parse(faces[i]["position"]["eye_right"]["y"].ToString());
            fpos.eye_right = new Vector2(x, y);
            x = float.Parse(faces[i]["position"]["mouth_left"]["x"].ToString());
            y = float.Parse(faces[i]["position"]["mouth_left"]["y"].ToString());
            fpos.mouth_left = new Vector2(x, y);
            x = float.Parse(faces[i]["position"]["mouth_right"]["x"].ToString());
            y = float.Parse(faces[i]["position"]["mouth_right"]["y"].ToString());
            fpos.mouth_right = new Vector2(x, y);
            x = float.Parse(faces[i]["position"]["nose"]["x"].ToString());
            y = float.Parse(faces[i]["position"]["nose"]["y"].ToString());
            fpos.nose = new Vector2(x, y);
            // x and y serve only as temporaries here. Width and height are stored as two plain
            // floats, not as a Vector2.
            x = float.Parse(faces[i]["position"]["width"].ToString());
            y = float.Parse(faces[i]["position"]["height"].ToString());
            fpos.width = x;
            fpos.height = y;
            // This face_id is the value that LANDMARK sends to request this face's landmarks.
            fpos.face_id = faces[i]["face_id"].ToString();

            // Nothing here empties facePosition. It relies on the new FaceDetect created above to
            // start the list over.
            SingletonProvider<FaceJsonData>.Instance.faceJson.facePosition.Add(fpos);
        }

    }

    //*********** 脸部关键点解析
    public void Landmark(string face_id)
    {
       // Fire-and-forget like the Post wrappers. The parsed landmarks and the text file appear
       // only once the coroutine finishes.
       StartCoroutine(LANDMARK(face_id));
    }

    /// <summary>
    /// Requests the landmarks of one face id. On success ParseLandmarkJson parses the reply and
    /// writes it to disk. On failure only strResult changes, and the completion message is still
    /// logged.
    /// </summary>
    public IEnumerator LANDMARK(string face_id)
    {
        Debug.Log("提交 图片 脸的ID");
        WWWForm form = new WWWForm();
        form.AddField("api_key", FACE_KEY);
        form.AddField("api_secret", FACE_SECRET);
        // The id is sent as given; an id the service does not know produces an error reply.
        form.AddField("face_id", face_id);
        // The "83p" type matches the landmark names read in ParseLandmarkJson.
        form.AddField("type", "83p");
        WWW www = new WWW(URL_Landmark, form);

        yield return www;

        if (www.error != null)
        {
            // On failure the landmark list and the text file from any earlier reply stay as they
            // were.
            strResult = "error :" + www.error;
        }
        else
        {
            strResult = www.text;

            // Each successful reply replaces the landmark list and rewrites the text file.
            ParseLandmarkJson(strResult);
        }

        // Logged on both the success path and the error path.
        Debug.Log("完成");
    }

    /// <summary>
    /// 解析 脸部 关键数据
    /// </summary>
    public void ParseLandmarkJson(string txt)
    {
        // Parses a landmark reply. It stores session_id, rebuilds the landmark list with one
        // Landmark per entry in "result", appends every point to faceValue through FaceVec, and
        // always saves faceValue to a file named after faceTexName. Unlike ParseFaceTokenV3 it
        // adds no rectangle values and ignores isWriteTxt, so each face contributes 84 pairs.
        Debug.Log("86 = "+ txt);
        JsonData fjson = JsonMapper.ToObject(txt);
        SingletonProvider<FaceJsonData>.Instance.faceLandmark.session_id = fjson["session_id"].ToString();

        // Each entry is read with the same point names that ParseFaceTokenV3 uses, so both parsers
        // fill Landmark the same way apart from the rectangle.
        JsonData jres = fjson["result"];
        // The list is replaced rather than cleared, and faceJson is left alone, so positions from
        // ParseDetectJson remain next to these landmarks.
        SingletonProvider<FaceJsonData>.Instance.faceLandmark.landmark = new List<Landmark>();

        for (int i = 0; i < jres.Count; i++)
        {
            Landmark lm = new Landmark();
            float x = 0;
            float y = 0;
            // The sequence below matches ParseFaceTokenV3 point for point. Files from both paths
            // therefore line up once the 4 rectangle numbers at the start of each V3 face block
            // are skipped.
            x = float.Parse(jres[i]["landmark"]["contour_left1"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_left1"]["y"].ToString());
            lm.contour_left1 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_left2"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_left2"]["y"].ToString());
            lm.contour_left2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_left3"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_left3"]["y"].ToString());
            lm.contour_left3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_left4"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_left4"]["y"].ToString());
            lm.contour_left4 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_left5"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_left5"]["y"].ToString());
            lm.contour_left5 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_left6"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_left6"]["y"].ToString());
            lm.contour_left6 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_left7"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_left7"]["y"].ToString());
            lm.contour_left7 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_left8"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_left8"]["y"].ToString());
            lm.contour_left8 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_left9"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_left9"]["y"].ToString());
            lm.contour_left9 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_chin"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_chin"]["y"].ToString());
            lm.contour_chin = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_right9"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_right9"]["y"].ToString());
            lm.contour_right9 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_right8"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_right8"]["y"].ToString());
            lm.contour_right8 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_right7"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_right7"]["y"].ToString());
            lm.contour_right7 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_right6"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_right6"]["y"].ToString());
            lm.contour_right6 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_right5"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_right5"]["y"].ToString());
            lm.contour_right5 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_right4"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_right4"]["y"].ToString());
            lm.contour_right4 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_right3"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_right3"]["y"].ToString());
            lm.contour_right3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_right2"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_right2"]["y"].ToString());
            lm.contour_right2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["contour_right1"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["contour_right1"]["y"].ToString());
            lm.contour_right1 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eyebrow_left_corner"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eyebrow_left_corner"]["y"].ToString());
            lm.left_eyebrow_left_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eyebrow_upper_left_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eyebrow_upper_left_quarter"]["y"].ToString());
            lm.left_eyebrow_upper_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eyebrow_upper_middle"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eyebrow_upper_middle"]["y"].ToString());
            lm.left_eyebrow_upper_middle = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eyebrow_upper_right_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eyebrow_upper_right_quarter"]["y"].ToString());
            lm.left_eyebrow_upper_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eyebrow_right_corner"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eyebrow_right_corner"]["y"].ToString());
            lm.left_eyebrow_right_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eyebrow_lower_right_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eyebrow_lower_right_quarter"]["y"].ToString());
            lm.left_eyebrow_lower_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eyebrow_lower_middle"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eyebrow_lower_middle"]["y"].ToString());
            lm.left_eyebrow_lower_middle = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eyebrow_lower_left_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eyebrow_lower_left_quarter"]["y"].ToString());
            lm.left_eyebrow_lower_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eyebrow_left_corner"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eyebrow_left_corner"]["y"].ToString());
            lm.right_eyebrow_left_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eyebrow_upper_left_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eyebrow_upper_left_quarter"]["y"].ToString());
            lm.right_eyebrow_upper_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eyebrow_upper_middle"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eyebrow_upper_middle"]["y"].ToString());
            lm.right_eyebrow_upper_middle = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eyebrow_upper_right_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eyebrow_upper_right_quarter"]["y"].ToString());
            lm.right_eyebrow_upper_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eyebrow_right_corner"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eyebrow_right_corner"]["y"].ToString());
            lm.right_eyebrow_right_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eyebrow_lower_right_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eyebrow_lower_right_quarter"]["y"].ToString());
            lm.right_eyebrow_lower_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eyebrow_lower_middle"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eyebrow_lower_middle"]["y"].ToString());
            lm.right_eyebrow_lower_middle = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eyebrow_lower_left_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eyebrow_lower_left_quarter"]["y"].ToString());
            lm.right_eyebrow_lower_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            //鼻
            x = float.Parse(jres[i]["landmark"]["nose_contour_left1"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["nose_contour_left1"]["y"].ToString());
            lm.nose_contour_left1 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["nose_contour_left2"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["nose_contour_left2"]["y"].ToString());
            lm.nose_contour_left2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["nose_left"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["nose_left"]["y"].ToString());
            lm.nose_left = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["nose_contour_left3"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["nose_contour_left3"]["y"].ToString());
            lm.nose_contour_left3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["nose_contour_lower_middle"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["nose_contour_lower_middle"]["y"].ToString());
            lm.nose_contour_lower_middle = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["nose_tip"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["nose_tip"]["y"].ToString());
            lm.nose_tip = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["nose_contour_right3"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["nose_contour_right3"]["y"].ToString());
            lm.nose_contour_right3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["nose_right"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["nose_right"]["y"].ToString());
            lm.nose_right = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["nose_contour_right2"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["nose_contour_right2"]["y"].ToString());
            lm.nose_contour_right2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["nose_contour_right1"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["nose_contour_right1"]["y"].ToString());
            lm.nose_contour_right1 = new Vector2(x, y);
            FaceVec(x, y);
            //眼睛
            x = float.Parse(jres[i]["landmark"]["left_eye_left_corner"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eye_left_corner"]["y"].ToString());
            lm.left_eye_left_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eye_upper_left_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eye_upper_left_quarter"]["y"].ToString());
            lm.left_eye_upper_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eye_top"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eye_top"]["y"].ToString());
            lm.left_eye_top = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eye_upper_right_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eye_upper_right_quarter"]["y"].ToString());
            lm.left_eye_upper_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eye_pupil"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eye_pupil"]["y"].ToString());
            lm.left_eye_pupil = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eye_right_corner"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eye_right_corner"]["y"].ToString());
            lm.left_eye_right_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eye_lower_right_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eye_lower_right_quarter"]["y"].ToString());
            lm.left_eye_lower_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eye_center"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eye_center"]["y"].ToString());
            lm.left_eye_center = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eye_bottom"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eye_bottom"]["y"].ToString());
            lm.left_eye_bottom = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["left_eye_lower_left_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["left_eye_lower_left_quarter"]["y"].ToString());
            lm.left_eye_lower_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eye_left_corner"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eye_left_corner"]["y"].ToString());
            lm.right_eye_left_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eye_upper_left_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eye_upper_left_quarter"]["y"].ToString());
            lm.right_eye_upper_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eye_top"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eye_top"]["y"].ToString());
            lm.right_eye_top = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eye_upper_right_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eye_upper_right_quarter"]["y"].ToString());
            lm.right_eye_upper_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eye_pupil"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eye_pupil"]["y"].ToString());
            lm.right_eye_pupil = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eye_right_corner"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eye_right_corner"]["y"].ToString());
            lm.right_eye_right_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eye_lower_right_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eye_lower_right_quarter"]["y"].ToString());
            lm.right_eye_lower_right_quarter = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eye_center"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eye_center"]["y"].ToString());
            lm.right_eye_center = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eye_bottom"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eye_bottom"]["y"].ToString());
            lm.right_eye_bottom = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["right_eye_lower_left_quarter"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["right_eye_lower_left_quarter"]["y"].ToString());
            lm.right_eye_lower_left_quarter = new Vector2(x, y);
            FaceVec(x, y);
            //嘴
            x = float.Parse(jres[i]["landmark"]["mouth_left_corner"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_left_corner"]["y"].ToString());
            lm.mouth_left_corner = new Vector2(x, y);
            // faceValue is never reset in this method. If several LANDMARK replies are parsed
            // after one upload, the string grows across them and the saved file holds all of them
            // in arrival order.
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_upper_lip_left_contour2"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_upper_lip_left_contour2"]["y"].ToString());
            lm.mouth_upper_lip_left_contour2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_upper_lip_left_contour1"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_upper_lip_left_contour1"]["y"].ToString());
            lm.mouth_upper_lip_left_contour1 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_upper_lip_top"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_upper_lip_top"]["y"].ToString());
            lm.mouth_upper_lip_top = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_upper_lip_right_contour1"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_upper_lip_right_contour1"]["y"].ToString());
            lm.mouth_upper_lip_right_contour1 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_upper_lip_right_contour2"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_upper_lip_right_contour2"]["y"].ToString());
            lm.mouth_upper_lip_right_contour2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_right_corner"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_right_corner"]["y"].ToString());
            lm.mouth_right_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_right_corner"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_right_corner"]["y"].ToString());
            lm.mouth_right_corner = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_lower_lip_right_contour1"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_lower_lip_right_contour1"]["y"].ToString());
            lm.mouth_lower_lip_right_contour1 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_lower_lip_right_contour2"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_lower_lip_right_contour2"]["y"].ToString());
            lm.mouth_lower_lip_right_contour2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_upper_lip_right_contour3"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_upper_lip_right_contour3"]["y"].ToString());
            lm.mouth_upper_lip_right_contour3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_lower_lip_right_contour3"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_lower_lip_right_contour3"]["y"].ToString());
            lm.mouth_lower_lip_right_contour3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_upper_lip_bottom"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_upper_lip_bottom"]["y"].ToString());
            lm.mouth_upper_lip_bottom = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_lower_lip_top"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_lower_lip_top"]["y"].ToString());
            lm.mouth_lower_lip_top = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_lower_lip_bottom"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_lower_lip_bottom"]["y"].ToString());
            lm.mouth_lower_lip_bottom = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_lower_lip_left_contour3"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_lower_lip_left_contour3"]["y"].ToString());
            lm.mouth_lower_lip_left_contour3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_lower_lip_left_contour2"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_lower_lip_left_contour2"]["y"].ToString());
            lm.mouth_lower_lip_left_contour2 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_upper_lip_left_contour3"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_upper_lip_left_contour3"]["y"].ToString());
            lm.mouth_upper_lip_left_contour3 = new Vector2(x, y);
            FaceVec(x, y);
            x = float.Parse(jres[i]["landmark"]["mouth_lower_lip_left_contour1"]["x"].ToString());
            y = float.Parse(jres[i]["landmark"]["mouth_lower_lip_left_contour1"]["y"].ToString());
            lm.mouth_lower_lip_left_contour1 = new Vector2(x, y);
            FaceVec(x, y);

            // As in the V3 parser, a Landmark is added only after all of its points have parsed.
            SingletonProvider<FaceJsonData>.Instance.faceLandmark.landmark.Add(lm);
        }

        // Logged before the write because the file name is derived from this value.
        Debug.Log(faceTexName);
        // faceTexName must already be set by the binary POST or FaceTokenV3POST. If it is null,
        // Split throws here.
        // faceValue was reset when this image was uploaded, so the file holds this reply's points.
        WriteTxt(faceTexName.Split('.')[0] + ".txt", faceValue);
    }

    /// <summary>
    /// Writes cont into a fixed subfolder of the streaming assets path, creating the folder first
    /// if needed. File.WriteAllText replaces any existing file of the same name. Two images whose
    /// names share the text before the first '.' therefore leave only the later image's data.
    /// </summary>
    private void WriteTxt(string path , string cont)
    {
        string lurl = Application.streamingAssetsPath + "/Face++Data";
        if (!System.IO.Directory.Exists(lurl))
        {
            // CreateDirectory also creates any missing parent folders.
            System.IO.Directory.CreateDirectory(lurl);
        }
        //face++
        lurl = lurl + "/" + path;
        // Logs the full coordinate string, which can be long, with hundreds of numbers for a
        // single face.
        Debug.Log(path+"写入本地------------" +cont);
        // Encoding.UTF8 writes a byte order mark at the start of the file, which a reader of these
        // files must skip or tolerate.
        System.IO.File.WriteAllText(lurl, cont , System.Text.Encoding.UTF8);
    }

    /// <summary>
    /// Appends one x,y pair to faceValue, separated by spaces. The first call after a reset has no
    /// leading space because null plus a number gives just the number. For example, FaceVec(85,
    /// 120) on null gives "85 120", and a following FaceVec(200, 200) gives "85 120 200 200".
    /// </summary>
    public void FaceVec(float flox, float floy)
    {
        // The check is against null, not empty. An empty string would take the first branch and
        // start the text with a space.
        if (faceValue != null)
        {
            // The float is turned into text with its default formatting, so the current culture
            // decides the decimal separator, e.g. 85.5 becomes "85.5" where '.' is used.
            faceValue = faceValue  + " " +  flox;
        }
        else
            faceValue += flox;
        // y is always appended after x, so the string holds an even count of numbers once each
        // call returns.
        faceValue = faceValue + " " + floy;
    }

}
