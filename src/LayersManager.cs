/*
 * Keeps the current layer as a child of this object. Start loads the saved layer, spawns the
 * player from the prefab and places it at the saved position. UpLayer, DownLayer and FlyToLayer
 * each clear the existing layers, load the target index, place the player at that layer's entry
 * point and refresh the UI. LoadLayer also stops the player's movement and all tweens, writes the
 * index to the save, shows the layer number, plays that layer's music and shows an ad when
 * PELBERIAShowInterstitial.Instance is set.
 */
using UnityEngine;
using System.Collections;

public class LayersManager : MonoBehaviour
{
    public static LayersManager Instance;
    public GameObject[] layers;
    public GameObject player;
    public int nowLayerIndex=0;
    public Layer nowLayer;
    void Awake()
    {
        Instance = this;

    }

    public void UpdateEnemiesDamage()
    {
        nowLayer.UpdateEnemiesDamage();
    }
    // Use this for initialization
    void Start ()
    {
        LoadLayer(SaveManager.Instance.nowSave.layer);
        // The prefab field is replaced by the spawned instance, so later uses of player refer to
        // the object in the scene.
        player = Instantiate(player, Vector2.zero, Quaternion.identity);
        player.transform.SetParent(this.transform);
        player.transform.position = SaveManager.Instance.nowSave.position;
        // The walking hint appears only on a fresh game (maxLayer below 1 and on layer 0), one
        // second after start.
        if(SaveManager.Instance.nowSave.maxLayer<1&&SaveManager.Instance.nowSave.layer==0)
        {
            StartCoroutine(ClickMapHint());
        }
	}

    IEnumerator ClickMapHint()
    {
        yield return new WaitForSeconds(1f);
        UIManager.Instance.ShowInfoBar("点击地图行走");
    }
    /// <summary>
    /// 加载指定层,并将层对象赋值到当前层
    /// </summary>
    /// <param name="layer">层序</param>
    private void LoadLayer(int layer)
    {
        // Movement and every DOTween tween are stopped before the new layer is built, so a walk or
        // tween started on the old layer does not carry over.
        player.GetComponent<PlayerController>().StopAllCoroutines();
        player.GetComponent<PlayerController>().MoveStop();
        DG.Tweening.DOTween.KillAll();
        GameObject layerObject = Instantiate(layers[layer], Vector2.zero, Quaternion.identity);
        layerObject.transform.SetParent(this.transform);
        layerObject.transform.localPosition = Vector2.zero;
        nowLayer = layerObject.GetComponent<Layer>();
        nowLayerIndex = layer;
        SaveManager.Instance.nowSave.layer = nowLayerIndex;
        UIManager.Instance.ShowInfoBar("第" + layer + "层");

        LayerMusic.Instance.PlayMusic();
        if (PELBERIAShowInterstitial.Instance)
        {
            PELBERIAShowInterstitial.Instance.ShowAds();
        }
    }
    public  void FlyUpLayer()
    {

        // Flying up is allowed only to a layer already reached. With maxLayer 3, the player can go
        // from layer 2 to 3 but not from layer 3 to 4.
        if (SaveManager.Instance.nowSave.maxLayer >= nowLayerIndex + 1)
        {
            UpLayer();
        }
    }

    /// <summary>
    /// 上升到上一层
    /// </summary>
    public void UpLayer()
    {
       
        // The target index must stay below layers.Length, so at the top layer nothing happens.
        if (nowLayerIndex + 1 < layers.Length)
        {
            ClearLayer();
            LoadLayer(nowLayerIndex + 1);
            // maxLayer is raised only when this climb reaches a layer higher than any recorded
            // before.
            if(SaveManager.Instance.nowSave.maxLayer<nowLayerIndex)
            {
                SaveManager.Instance.nowSave.maxLayer = nowLayerIndex;
            }
            player.transform.position = nowLayer.fromDown.position;
            UIManager.Instance.UpdatePlayerInfo();
        }
    }

    public void UplayerAndCantBack()
    {
        UpLayer();
        // The 风之罗盘 flag is cleared even when UpLayer did nothing because the player was already at
        // the top.
        SaveManager.Instance.nowSave.风之罗盘 = false;
        UIManager.Instance.UpdatePlayerInfo();
    }
    /// <summary>
    /// 下降到下一层
    /// </summary>
    public void DownLayer()
    {
        // Layer 0 is the bottom, so nothing happens there.
        if (nowLayerIndex > 0)
        {
            ClearLayer();
            LoadLayer(nowLayerIndex - 1);
            player.transform.position = nowLayer.fromUp.position;
            UIManager.Instance.UpdatePlayerInfo();
        }
    }

    /// <summary>
    /// There is no range check here, so index must be a valid position in layers.
    /// </summary>
    public void FlyToLayer(int index)
    {
        ClearLayer();
        LoadLayer(index);
        player.transform.position = nowLayer.fromDown.position;
        UIManager.Instance.UpdatePlayerInfo();
    }

    /// <summary>
    /// 用于清除不需要的层,如果将层对象保存下来不需要清除
    /// </summary>
    public void ClearLayer()
    {
        // Destroy takes effect at the end of the frame. LoadLayer takes nowLayer from the new
        // instance, so nowLayer never refers to a layer being destroyed.
        player.GetComponent<PlayerController>().ClearMovePoints();
        foreach (var item in transform.GetComponentsInChildren<Layer>())
        {
            Destroy(item.gameObject);
        }
    }







}
