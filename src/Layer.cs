/*
 * Turns left clicks on this layer's grid into a movement path for the Player-tagged object. A
 * click is ignored when it is over UI or falls outside the XSize by YSize grid. Otherwise the
 * player and target cells go to the A* helper built in Start, and the returned nodes become
 * cell-centre world points for PlayerController.MovePath. CanArriveGrid classifies a single cell
 * with a short raycast.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Layer : MonoBehaviour
{
    [HideInInspector]
    public int XSize = 11, YSize = 12;

    public List<PELBERIAEnemy> layerEnemies;
    public Transform fromDown;
    public Transform fromUp;
    private XZFAStar astar;
    private Transform player;

    private void Start()
    {
        // Collected once at start, so enemies added later are not tracked, while destroyed ones
        // stay in the list; that is why UpdateEnemiesDamage skips nulls.
        layerEnemies = new List<PELBERIAEnemy>(GetComponentsInChildren<PELBERIAEnemy>());
        astar = new XZFAStar(XSize, YSize, this);
    }

    public void UpdateEnemiesDamage()
    {
        foreach (PELBERIAEnemy enemy in layerEnemies)
        {
            if (enemy != null)
                enemy.UpdatePlayerDamage();
        }
    }

    private void Update()
    {
        // Checked first so that a click on a UI element never also moves the player.
        if (IsPointerOverUIObject())
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Vector2 target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 grid = PositionToGrid(target);
            // Rejects clicks outside the grid; with the defaults, any x of 11 or more is out.
            if (grid.x < 0 || grid.y < 0 || grid.x >= XSize || grid.y >= YSize)
                return;
            
            FindWayTo(target);
        }
    }


    /// <summary>
    /// Returns true when any UI raycaster hits the current mouse position.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    public void FindWayTo(Vector2 target)
    {
        // The player is looked up again on every call rather than cached.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        List<XZFAStarNode> way = astar.FindWay(PositionToGrid(player.position), PositionToGrid(target));
        if (way != null)
        {
            // The node list is reversed and its first entry dropped before conversion, so MovePath
            // never receives that node.
            way.Reverse();
            way.RemoveAt(0);
            player.GetComponent<PlayerController>().MovePath(NodesToPath(way));
        }
        else
        {
            // A null result means no route was found, so the player sees an info bar message
            // instead of moving.
            UIManager.Instance.ShowInfoBar("无法到达!");
        }
    }


    public List<Vector2> NodesToPath(List<XZFAStarNode> nodes)
    {
        List<Vector2> path = new List<Vector2>();
        foreach (var node in nodes)
        {
            path.Add(GridToPosition(new Vector2(node.x, node.y)));
        }
        return path;
    }

    public Vector2 PositionToGrid(Vector2 position)
    {
        // The casts truncate, so (3.7, 5.2) becomes cell (3, 5).
        return new Vector2((int)position.x, (int)position.y);
    }

    public Vector2 GridToPosition(Vector2 grid)
    {
        // Returns the cell centre, so cell (3, 5) maps to (3.5, 5.5), which PositionToGrid turns
        // back into (3, 5).
        return new Vector2(grid.x + 0.5f, grid.y + 0.5f);
    }

    /// <summary>
    /// 0：不可通过
    /// 1：可以通过
    /// 2：敌人
    /// </summary>
    public int CanArriveGrid(Vector2 grid)
    {
        // Probes 0.1 units upward from the cell centre. No collider counts as impassable (0), an
        // EventItem also gives 0, a collider without EventBase gives 1, and one with EventBase
        // gives 2.
        RaycastHit2D hit = Physics2D.Raycast(GridToPosition(grid), Vector2.up, 0.1f);
        if (!hit)
        {
            return 0;
        }
        else if (hit.collider.GetComponent<EventItem>() != null)
        {
            return 0;
        }
        else if (hit.collider.GetComponent<EventBase>() == null)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

}
