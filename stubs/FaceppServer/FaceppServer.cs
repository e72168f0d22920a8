// Stand-in for the face-recognition web API (v3 detect, v2 detect and v2 landmark), which can't be had here.
// Plain detection rule: the background is the colour of the top-left pixel; a pixel belongs to the face
// when its R, G and B differences from the background add up to more than 60; the face box is the
// bounding box of those pixels. The features are the face's pixels that differ from the face's own colour
// (the colour at the box's centre) by the same rule; the landmark points, and the v2 eye, mouth and nose
// positions, are fixed fractions of the features' box (the face box when there are none), so that
// box-relative points differ from face to face.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using StbImageSharp;

public static class FaceppServer
{
    record Box(int left, int top, int width, int height);

    /// <summary>The 83 points that the scripts read, in their order.</summary>
    static readonly string[] names =
    {
        "contour_left1", "contour_left2", "contour_left3", "contour_left4",
        "contour_left5", "contour_left6", "contour_left7", "contour_left8",
        "contour_left9", "contour_chin", "contour_right9", "contour_right8",
        "contour_right7", "contour_right6", "contour_right5", "contour_right4",
        "contour_right3", "contour_right2", "contour_right1", "left_eyebrow_left_corner",
        "left_eyebrow_upper_left_quarter", "left_eyebrow_upper_middle", "left_eyebrow_upper_right_quarter", "left_eyebrow_right_corner",
        "left_eyebrow_lower_right_quarter", "left_eyebrow_lower_middle", "left_eyebrow_lower_left_quarter", "right_eyebrow_left_corner",
        "right_eyebrow_upper_left_quarter", "right_eyebrow_upper_middle", "right_eyebrow_upper_right_quarter", "right_eyebrow_right_corner",
        "right_eyebrow_lower_right_quarter", "right_eyebrow_lower_middle", "right_eyebrow_lower_left_quarter", "nose_contour_left1",
        "nose_contour_left2", "nose_left", "nose_contour_left3", "nose_contour_lower_middle",
        "nose_tip", "nose_contour_right3", "nose_right", "nose_contour_right2",
        "nose_contour_right1", "left_eye_left_corner", "left_eye_upper_left_quarter", "left_eye_top",
        "left_eye_upper_right_quarter", "left_eye_pupil", "left_eye_right_corner", "left_eye_lower_right_quarter",
        "left_eye_center", "left_eye_bottom", "left_eye_lower_left_quarter", "right_eye_left_corner",
        "right_eye_upper_left_quarter", "right_eye_top", "right_eye_upper_right_quarter", "right_eye_pupil",
        "right_eye_right_corner", "right_eye_lower_right_quarter", "right_eye_center", "right_eye_bottom",
        "right_eye_lower_left_quarter", "mouth_left_corner", "mouth_upper_lip_left_contour2", "mouth_upper_lip_left_contour1",
        "mouth_upper_lip_top", "mouth_upper_lip_right_contour1", "mouth_upper_lip_right_contour2", "mouth_right_corner",
        "mouth_lower_lip_right_contour1", "mouth_lower_lip_right_contour2", "mouth_upper_lip_right_contour3",
        "mouth_lower_lip_right_contour3", "mouth_upper_lip_bottom", "mouth_lower_lip_top", "mouth_lower_lip_bottom",
        "mouth_lower_lip_left_contour3", "mouth_lower_lip_left_contour2", "mouth_upper_lip_left_contour3", "mouth_lower_lip_left_contour1",
    };

    public static WebApplication Build(string[] args)
    {
        WebApplication app = WebApplication.CreateBuilder(args).Build();
        // What v2 detect found, for the landmark call: face_id to the box and the image's size.
        var faces = new ConcurrentDictionary<string, (Box features, int width, int height)>();

        app.MapPost("/facepp/v3/detect", async (HttpRequest request) =>
        {
            var (form, image, error) = await Read(request, "image_file");
            if (error != null) return error;
            var found = new List<object>();
            if (image.box != null)
            {
                var face = new Dictionary<string, object>
                {
                    ["face_token"] = Guid.NewGuid().ToString("N"),
                    ["face_rectangle"] = new { top = image.box.top, left = image.box.left, width = image.box.width, height = image.box.height },
                };
                if (form["return_landmark"] == "1") face["landmark"] = Landmark(image.features, 1, 1, true);
                found.Add(face);
            }
            return Results.Json(new { image_id = Guid.NewGuid().ToString("N"), request_id = Guid.NewGuid().ToString("N"), faces = found });
        });

        app.MapPost("/v2/detection/detect", async (HttpRequest request) =>
        {
            var (form, image, error) = await Read(request, "img");
            if (error != null) return error;
            var found = new List<object>();
            if (image.box != null)
            {
                string id = Guid.NewGuid().ToString("N");
                faces[id] = (image.features, image.width, image.height);
                float px = 100f / image.width, py = 100f / image.height;
                Func<Box, float, float, object> at = (box, fx, fy) => new { x = (box.left + box.width * fx) * px, y = (box.top + box.height * fy) * py };
                Box features = image.features;
                found.Add(new
                {
                    face_id = id,
                    attribute = new { age = new { value = 30, range = 5 }, gender = new { value = "Female", confidence = 50 }, race = new { value = "Asian", confidence = 50 }, smiling = new { value = 50 } },
                    position = new
                    {
                        center = at(image.box, 0.5f, 0.5f), eye_left = at(features, 0.3f, 0.35f), eye_right = at(features, 0.7f, 0.35f),
                        mouth_left = at(features, 0.35f, 0.75f), mouth_right = at(features, 0.65f, 0.75f), nose = at(features, 0.5f, 0.55f),
                        width = image.box.width * px, height = image.box.height * py,
                    },
                });
            }
            return Results.Json(new { img_width = image.width, img_height = image.height, img_id = Guid.NewGuid().ToString("N"), session_id = Guid.NewGuid().ToString("N"), face = found });
        });

        app.MapPost("/v2/detection/landmark", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            if (string.IsNullOrEmpty(form["api_key"]) || string.IsNullOrEmpty(form["api_secret"])) return Results.Unauthorized();
            if (!faces.TryGetValue(form["face_id"].ToString(), out var face)) return Results.BadRequest(new { error = "INVALID_FACE_ID" });
            var landmark = Landmark(face.features, 100f / face.width, 100f / face.height, false);
            return Results.Json(new { session_id = Guid.NewGuid().ToString("N"), result = new[] { new { face_id = form["face_id"].ToString(), landmark } } });
        });
        return app;
    }

    /// <summary>Point k of the box: fixed fractions of its width and height, scaled (1 for pixels, 100/size for percent).</summary>
    static Dictionary<string, object> Landmark(Box box, float sx, float sy, bool pixels)
    {
        var points = new Dictionary<string, object>();
        for (int k = 0; k < names.Length; k++)
        {
            float x = box.left + box.width * (10 + 80f * (k * 37 % names.Length) / (names.Length - 1)) / 100;
            float y = box.top + box.height * (10 + 80f * (k * 53 % names.Length) / (names.Length - 1)) / 100;
            points[names[k]] = pixels ? new { x = (object)(int)x, y = (object)(int)y } : new { x = (object)(x * sx), y = (object)(y * sy) };
        }
        return points;
    }

    /// <summary>The form, the image in the named field, its face box and features' box; or the error to answer with.</summary>
    static async Task<(IFormCollection, (int width, int height, Box box, Box features), IResult)> Read(HttpRequest request, string field)
    {
        IFormCollection form = await request.ReadFormAsync();
        if (string.IsNullOrEmpty(form["api_key"]) || string.IsNullOrEmpty(form["api_secret"])) return (form, default, Results.Unauthorized());
        IFormFile file = form.Files[field];
        if (file == null) return (form, default, Results.BadRequest(new { error = "MISSING_ARGUMENTS: " + field }));
        var bytes = new MemoryStream();
        await file.CopyToAsync(bytes);
        byte[] data = bytes.ToArray();
        bool png = data.Length > 8 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
        bool jpeg = data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8 && data[2] == 0xFF;
        ImageResult image = null;
        try
        {
            if (png || jpeg) image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlue);
        }
        catch (Exception)
        {
        }
        if (image == null) return (form, default, Results.BadRequest(new { error = "INVALID_IMAGE_FORMAT" }));
        Box box = Detect(image, new Box(0, 0, image.Width, image.Height), -1);
        if (box == null) return (form, (image.Width, image.Height, null, null), null);
        int centre = ((box.top + box.height / 2) * image.Width + box.left + box.width / 2) * 3;
        return (form, (image.Width, image.Height, box, Detect(image, box, centre) ?? box), null);
    }

    /// <summary>The bounding box of the pixels inside `within` that differ from the background (the top-left
    /// pixel) and, unless `also` is -1, from pixel `also` too (given by its index into the data).</summary>
    static Box Detect(ImageResult image, Box within, int also)
    {
        byte[] p = image.Data;
        int left = image.Width, top = image.Height, right = -1, bottom = -1;
        for (int y = within.top; y < within.top + within.height; y++)
        {
            for (int x = within.left; x < within.left + within.width; x++)
            {
                int i = (y * image.Width + x) * 3;
                if (!Differs(p, i, 0) || (also >= 0 && !Differs(p, i, also))) continue;
                left = Math.Min(left, x);
                right = Math.Max(right, x);
                top = Math.Min(top, y);
                bottom = Math.Max(bottom, y);
            }
        }
        return right < 0 ? null : new Box(left, top, right - left + 1, bottom - top + 1);
    }

    static bool Differs(byte[] p, int i, int j)
    {
        return Math.Abs(p[i] - p[j]) + Math.Abs(p[i + 1] - p[j + 1]) + Math.Abs(p[i + 2] - p[j + 2]) > 60;
    }
}
