/*
 * Value types shared with the native FaceKeyPoint library. FKPOutInfo is the one passed by
 * reference, and its sequential layout and fixed point array define the memory the native side
 * fills.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;



namespace FaceKeyPoint
{
    //FKP
    public struct FKPImage
    {

        public Int32 imageWidth;          // image width
        public Int32 imageHeight;          // image height
        public byte[] imageData;     // image data

    };
    [ StructLayout(LayoutKind.Sequential)]
    public struct FKPOutInfo
    {

        public Int32 nPointValid;

        public FKPRect faceRect;

        /// <summary>
        /// Marshaled inline as exactly 68 points, which is 136 consecutive Int32 values after the
        /// rectangle.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 68)]
        public FKPPoint[] points;               /* (x, y) coordinates of 68 face points */
    }
    
    public struct CvPoint
    {
        public Int32 x;
        public Int32 y;
    };
    public struct FKPPoint
    {
        public Int32 x;
        public Int32 y;
    };
    public struct FKPRect
    {

        public Int32 x;
        public Int32 y;
        public Int32 width;
        public Int32 height;
    };
}
