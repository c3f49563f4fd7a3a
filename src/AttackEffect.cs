/*
 * Plays one of two sprite sequences on a UI Image, one for magic hits and one for normal hits. The
 * Image is shown only while a sequence runs, and each play call cancels any running sequence
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AttackEffect : MonoBehaviour {

    public Sprite[] magicEffect;
    public Sprite[] normalAttackEffect;
    [HideInInspector]
    public Image image;

    public float waitPerFrame = 0.1f;
	// Use this for initialization
	void Start () {
        image = GetComponent<Image>();
        image.enabled = false;
	}

    public void PlayMagic()
    {
        // Stopping first means a new hit restarts from the first sprite instead of two coroutines
        // fighting over the same Image.
        StopAllCoroutines();
        image.enabled = true;
        StartCoroutine(PlayMagicCoroutine());
    }

    public void PlayNormalAttack()
    {
        StopAllCoroutines();
        image.enabled = true;
        StartCoroutine(PlayNormalAttackCoroutine());
    }

    private IEnumerator PlayMagicCoroutine()
    {
        // Each sprite stays for waitPerFrame seconds, so 5 sprites at 0.1 take 0.5 s before the
        // Image is hidden.
        for(int i = 0; i < magicEffect.Length; ++i)
        {
            image.sprite = magicEffect[i];
            yield return new WaitForSeconds(waitPerFrame);
        }
        image.enabled = false;
    }

    private IEnumerator PlayNormalAttackCoroutine()
    {
        for (int i = 0; i < normalAttackEffect.Length; ++i)
        {
            image.sprite = normalAttackEffect[i];
            yield return new WaitForSeconds(waitPerFrame);
        }
        image.enabled = false;
    }
}
