/*
 * Plain data structs: a face record built from a size-only rectangle, an array of float x/y pairs
 * and one float anchor point.
 */
using UnityEngine;

public struct FaceInfo
{
    public FaceRect rect;
    public Trans[] trans;
    public Anchors anchors;

}
public struct FaceRect
{
    public int width;
    public int height;
}
public struct Trans
{
    public float x;
    public float y;
}
public struct Anchors
{
    public float x;
    public float y;
}
