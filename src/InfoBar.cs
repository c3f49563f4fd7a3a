using UnityEngine;

public class InfoBar : MonoBehaviour
{



	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// 动画播放器事件
    /// </summary>
    public void DestroyBar()
    {
        Destroy(this.gameObject);
    }

}
