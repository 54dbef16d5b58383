/*
 * Computes the axis-aligned screen-space rectangle that encloses a RectTransform. It gets the four
 * world corners, projects each into screen pixels through the given camera, and widens a rect to
 * the smallest and largest x and y among them.
 */
using UnityEngine;

public static class Extensions
{
    // Extension method to get the screen rect of a RectTransform
    public static Rect GetScreenRect(this RectTransform rectTransform, Camera camera = null, RenderMode renderMode = RenderMode.ScreenSpaceCamera)
    {
        Vector3[] corners = new Vector3[4];
        Vector3[] screenCorners = new Vector3[4];

        // Unity fills the array in the order bottom-left, top-left, top-right, bottom-right.
        rectTransform.GetWorldCorners(corners);

        // The camera is passed through unchanged, and Shape calls this with no arguments, so there
        // it stays null.
        screenCorners[0] = RectTransformUtility.WorldToScreenPoint(camera, corners[0]);
        screenCorners[1] = RectTransformUtility.WorldToScreenPoint(camera, corners[1]);
        screenCorners[2] = RectTransformUtility.WorldToScreenPoint(camera, corners[2]);
        screenCorners[3] = RectTransformUtility.WorldToScreenPoint(camera, corners[3]);

        // Seeds the rect at corner 0; the loop then widens it to all four corners, so a rotated
        // piece yields its bounding box.
        Rect screenRect = new Rect(screenCorners[0], screenCorners[1] - screenCorners[0]);

        for (int i = 0; i < 4; i++)
        {
            screenRect.xMin = Mathf.Min(screenCorners[i].x, screenRect.xMin);
            screenRect.yMin = Mathf.Min(screenCorners[i].y, screenRect.yMin);
            screenRect.xMax = Mathf.Max(screenCorners[i].x, screenRect.xMax);
            screenRect.yMax = Mathf.Max(screenCorners[i].y, screenRect.yMax);
        }

        // A negative height is flipped to a positive one, and y is moved down by the same amount.
        if (screenRect.height < 0)
        {
            screenRect.height = -screenRect.height;
            screenRect.y -= screenRect.height;
        }

        if (screenRect.width < 0)
        {
            screenRect.width = -screenRect.width;
            screenRect.x -= screenRect.width;
        }

        return screenRect;
    }
}
