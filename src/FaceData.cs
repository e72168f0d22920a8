/// <summary>
/// One entry of faceConfig.json: the face part bundles that BodyDress puts on the body.
/// </summary>
public class FaceData
{
    public int index;
    public int type;
    public string id;
    public string face;
    public string eye;
    public string nose;
    public string mouth;
}
