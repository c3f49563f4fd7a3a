/*
 * Raises an orthographic camera's size on screens taller than the reference ratio, so the visible
 * width matches the reference.
 */
using UnityEngine;


public class CameraResizeByWidth : MonoBehaviour
{
    public float originHeight = 16;
    public float originWidth = 9;

    float originSize;
    float originWidthSize;
    float nowHeight;
    float nowWidth;
    float newSize;
    private void Start()
    {
        nowHeight = Screen.height;
        nowWidth = Screen.width;
        
        if(nowHeight/nowWidth < originHeight / originWidth)
        {
            return;
        }
        originSize = GetComponent<Camera>().orthographicSize;
        // E.g. size 8 at 16:9 gives a half-width of 4.5; on a 2400x1080 screen the new size is
        // 4.5*2400/1080 = 10.
        originWidthSize = originSize * originWidth / originHeight;
        newSize = originWidthSize * nowHeight / nowWidth;

        GetComponent<Camera>().orthographicSize = newSize;

    }
}
