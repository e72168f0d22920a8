/// <summary>
/// One entry of clothConfig.json: the cloth and shoe bundles that BodyDress puts on the body.
/// </summary>
public class ClothData
{
    public int index;
    public int type;
    public string id;
    public string cloth;
    public string shoe;
    public string clip;
    public string background;
    public string music;
    public string other;
}
