/*
 * Keeps one persistent object across scene loads. It takes a screenshot on A, and pauses or
 * resumes time on P and O.
 */
using UnityEngine;

public class PELBERIACaptureScreen : MonoBehaviour
{
    public int startIndex = 0;

    private void Awake()
    {
        //如果游戏里面已经存在该物体，则删除自己
        if (GameObject.Find(this.gameObject.name) != this.gameObject)
        {
            // GameObject.Find found a different object with this name, so this copy is a
            // duplicate.
            Destroy(this.gameObject);
        }
        else
        {
            //保证在切换场景的时候不会被删除
            DontDestroyOnLoad(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update () {
		if(Input.GetKeyDown(KeyCode.A))
        {
            int screenshotIndex = PlayerPrefs.GetInt("jietu", 0);
            ScreenCapture.CaptureScreenshot("截图" + screenshotIndex + ".png");
            print("截图" + screenshotIndex);
            // The index is stored in PlayerPrefs so file names keep counting up across sessions.
            PlayerPrefs.SetInt("jietu", screenshotIndex + 1);
            
        }
        if(Input.GetKeyDown(KeyCode.P))
        {
            Time.timeScale = 0;
        }
        if (Input.GetKeyDown(KeyCode.O))
        {
            Time.timeScale = 1;
        }
    }
}
