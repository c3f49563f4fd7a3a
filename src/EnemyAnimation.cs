/*
 * Bobs the object up and down forever from Start, using a DOTween yoyo loop between two heights.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyAnimation : MonoBehaviour {

    /// <summary>
    /// Seconds per half cycle and the bob height in world units.
    /// </summary>
    private float secondPerAnim = 0.25f;
    private float distance = 0.05f;

    // Use this for initialization
    void Start () {
        //先上移distance米
        transform.position = new Vector2(transform.position.x, transform.position.y + distance);
        //然后以每secondPerAnim秒下移distance米的速度 无限循环下移到现在位置
        transform.DOMoveY(transform.position.y - distance, secondPerAnim).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
	}
	
}
