/*
 * Lets the player drag a UI item with the pointer and drop it on a monster. On release, a 2D
 * physics ray is cast from the main camera through the pointer. If it hits a PELBERIAEnemy, that
 * enemy's ShowMonsterInfo is called, and any other hit shows a usage hint.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SecretBook : MonoBehaviour, IDragHandler, IEndDragHandler, IPointerClickHandler, IBeginDragHandler {
    /// <summary>
    /// Set from the start of a drag until its end, and while it is set, OnPointerClick shows no
    /// hint.
    /// </summary>
    private bool drag;

    // 拖动的起始位置
    private Vector2 startPosition;

    public void OnBeginDrag(PointerEventData eventData) {
        drag = true;
    }

    // 在拖动过程中持续执行的方法
    public void OnDrag(PointerEventData eventData) {
        // 拖动物体的位置等于鼠标的位置
        GetComponent<RectTransform>().position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData) {
        transform.SetAsLastSibling();
        transform.SetAsFirstSibling();
        // 在拖动完成后执行的方法

        // 获取鼠标拖动结束的位置
        Vector2 mousePosition = eventData.position;
        // 在鼠标位置创建射线检测
        Ray ray = Camera.main.ScreenPointToRay(mousePosition);
        // Only the first 2D collider along the ray is checked, so a collider lying in front of an
        // enemy takes the drop.
        RaycastHit2D hit2d = Physics2D.Raycast(ray.origin, ray.direction);
        // A drop that hits no collider shows nothing but still ends the drag.
        if (hit2d) {
            PELBERIAEnemy enemy = hit2d.collider.GetComponent<PELBERIAEnemy>();
            if (enemy) {
                enemy.ShowMonsterInfo();
                drag = false;
            } else {
                UIManager.Instance.ShowInfoBar("将此物拖到怪物身上使用");
                drag = false;
            }
        } else {
            drag = false;
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        if (!drag) {
            UIManager.Instance.ShowInfoBar("将此物拖到怪物身上使用");
        }
    }

    private void Start() {
        // 记录拖动的起始位置
        startPosition = GetComponent<RectTransform>().position;
    }
}
