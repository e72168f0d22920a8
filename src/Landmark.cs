/*
 * Holds 83 named 2D face positions, grouped by field-name prefix into contour, eyes, eyebrows,
 * mouth and nose. Every field is a public Vector2 with no logic, so an unassigned field reads as
 * (0, 0). The count differs from the 68 points in FKPOutInfo, so the two cannot be copied index
 * for index.
 */
using UnityEngine;

/// <summary>
/// A class, so instances are shared by reference, and assigning one variable to another does not
/// copy the points.
/// </summary>
public class Landmark
{
    /// <summary>
    /// Contour group: the chin plus nine points per side, 19 in all.
    /// </summary>
    public Vector2 contour_chin;
    public Vector2 contour_left1;
    public Vector2 contour_left2;
    public Vector2 contour_left3;
    public Vector2 contour_left4;
    public Vector2 contour_left5;
    public Vector2 contour_left6;
    public Vector2 contour_left7;
    public Vector2 contour_left8;
    public Vector2 contour_left9;
    public Vector2 contour_right1;
    public Vector2 contour_right2;
    public Vector2 contour_right3;
    public Vector2 contour_right4;
    public Vector2 contour_right5;
    public Vector2 contour_right6;
    public Vector2 contour_right7;
    public Vector2 contour_right8;
    public Vector2 contour_right9;
    /// <summary>
    /// Left eye, 10 points: two corners, four quarters, top, bottom, center and pupil.
    /// </summary>
    public Vector2 left_eye_bottom;
    public Vector2 left_eye_center;
    public Vector2 left_eye_left_corner;
    public Vector2 left_eye_lower_left_quarter;
    public Vector2 left_eye_lower_right_quarter;
    public Vector2 left_eye_pupil;
    public Vector2 left_eye_right_corner;
    public Vector2 left_eye_top;
    public Vector2 left_eye_upper_left_quarter;
    public Vector2 left_eye_upper_right_quarter;
    /// <summary>
    /// Left eyebrow, 8 points: two corners plus upper and lower left-quarter, middle and
    /// right-quarter.
    /// </summary>
    public Vector2 left_eyebrow_left_corner;
    public Vector2 left_eyebrow_lower_left_quarter;
    public Vector2 left_eyebrow_lower_middle;
    public Vector2 left_eyebrow_lower_right_quarter;
    public Vector2 left_eyebrow_right_corner;
    public Vector2 left_eyebrow_upper_left_quarter;
    public Vector2 left_eyebrow_upper_middle;
    public Vector2 left_eyebrow_upper_right_quarter;
    /// <summary>
    /// Mouth, 18 points: two corners, and for each lip a top, a bottom and three contour points on
    /// each side.
    /// </summary>
    public Vector2 mouth_left_corner;
    public Vector2 mouth_lower_lip_bottom;
    public Vector2 mouth_lower_lip_left_contour1;
    public Vector2 mouth_lower_lip_left_contour2;
    public Vector2 mouth_lower_lip_left_contour3;
    public Vector2 mouth_lower_lip_right_contour1;
    public Vector2 mouth_lower_lip_right_contour2;
    public Vector2 mouth_lower_lip_right_contour3;
    public Vector2 mouth_lower_lip_top;
    public Vector2 mouth_right_corner;
    public Vector2 mouth_upper_lip_bottom;
    public Vector2 mouth_upper_lip_left_contour1;
    public Vector2 mouth_upper_lip_left_contour2;
    public Vector2 mouth_upper_lip_left_contour3;
    public Vector2 mouth_upper_lip_right_contour1;
    public Vector2 mouth_upper_lip_right_contour2;
    public Vector2 mouth_upper_lip_right_contour3;
    public Vector2 mouth_upper_lip_top;
    /// <summary>
    /// Nose, 10 points: three contour points per side, a lower middle, left, right and tip.
    /// </summary>
    public Vector2 nose_contour_left1;
    public Vector2 nose_contour_left2;
    public Vector2 nose_contour_left3;
    public Vector2 nose_contour_lower_middle;
    public Vector2 nose_contour_right1;
    public Vector2 nose_contour_right2;
    public Vector2 nose_contour_right3;
    public Vector2 nose_left;
    public Vector2 nose_right;
    public Vector2 nose_tip;
    /// <summary>
    /// Right eye, the same 10-point set as the left eye.
    /// </summary>
    public Vector2 right_eye_bottom;
    public Vector2 right_eye_center;
    public Vector2 right_eye_left_corner;
    public Vector2 right_eye_lower_left_quarter;
    public Vector2 right_eye_lower_right_quarter;
    public Vector2 right_eye_pupil;
    public Vector2 right_eye_right_corner;
    public Vector2 right_eye_top;
    public Vector2 right_eye_upper_left_quarter;
    public Vector2 right_eye_upper_right_quarter;
    /// <summary>
    /// Right eyebrow, the same 8-point set as the left eyebrow.
    /// </summary>
    public Vector2 right_eyebrow_left_corner;
    public Vector2 right_eyebrow_lower_left_quarter;
    public Vector2 right_eyebrow_lower_middle;
    public Vector2 right_eyebrow_lower_right_quarter;
    public Vector2 right_eyebrow_right_corner;
    public Vector2 right_eyebrow_upper_left_quarter;
    public Vector2 right_eyebrow_upper_middle;
    public Vector2 right_eyebrow_upper_right_quarter;
}
