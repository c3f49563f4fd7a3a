/*
 * Grid path search over one layer. The constructor builds one node per cell, linked to the cells
 * above, below, left and right. FindWay runs a best-first search over those nodes and asks the
 * Layer which cells are blocked. Every search reuses the same nodes, rewriting g, prev and f for
 * each cell it reaches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A*寻路算法，不得不承认写的很差
/// </summary>
public class XZFAStar {
    private List<XZFAStarNode> openList = new List<XZFAStarNode>();
    private List<XZFAStarNode> closedList = new List<XZFAStarNode>();
    private XZFAStarNode[,] graph;
    private int mapSizeX;
    private int mapSizeY;
    private int targetX;
    private int targetY;
    private Layer layer;

    // 是否找到路径
    private bool find;
    // 是否触发事件，门、怪物算作触发事件
    private bool triggerEvent;

    // 生成寻路图
    public XZFAStar(int mapSizeX, int mapSizeY, Layer layer) {
        this.layer = layer;
        this.mapSizeX = mapSizeX;
        this.mapSizeY = mapSizeY;
        GeneratePathFindingGraph();
    }

    /// <summary>
    ///  在寻路图中寻找一条从起点到终点的路径，返回从终点到起点的节点列表，找不到时返回null
    /// </summary>
    public List<XZFAStarNode> FindWay(Vector2 gridStart, Vector2 gridOver) {
        triggerEvent = false;
        closedList = new List<XZFAStarNode>();
        openList = new List<XZFAStarNode>();
        find = false;
        targetX = (int)gridOver.x;
        targetY = (int)gridOver.y;

        // Both points are cast to int and must lie inside the graph, or indexing throws.
        XZFAStarNode start = graph[(int)gridStart.x, (int)gridStart.y];
        start.g = 0;
        // Clearing prev here makes the backtrack below stop at the start, even if an earlier
        // search had set it.
        start.prev = null;
        start.CalculateF(targetX, targetY);

        openList.Add(start);

        do {
            // Takes the open node with the lowest f, and because OrderBy is stable, ties go to the
            // node added first.
            var current = openList.OrderBy(n => n.f).First();
            closedList.Add(current);
            openList.Remove(current);

            // 搜到目标终点
            if (closedList.Contains(graph[targetX, targetY])) {
                find = true;
                break;
            }

            foreach (var neighbour in current.neighbours) {
                if (closedList.Contains(neighbour))
                    continue;
                // A node already in the open list keeps the g and prev it got when it was first
                // reached.
                if (openList.Contains(neighbour))
                    continue;

                // 0:无阻挡 1:门 2:怪物 3:撞箱 4:楼梯 5:道具
                // 0上楼就算完成任务，因此只标记走1、2
                int gridState = layer.CanArriveGrid(new Vector2(neighbour.x, neighbour.y));
                // Door cells (1) are skipped everywhere, and monster cells (2) are skipped except
                // as the target. So a path may end on a monster but never pass through one.
                if (neighbour == graph[targetX, targetY]) {
                    if (gridState == 1)
                        continue;
                } else if (gridState == 1 || gridState == 2)
                    continue;

                // 对到达这一步的路线做一次尝试
                neighbour.g = current.g + 1;
                neighbour.prev = current;
                neighbour.CalculateF(targetX, targetY);

                openList.Add(neighbour);
            }
        } while (openList.Count > 0);

        List<XZFAStarNode> path = new List<XZFAStarNode>();
        if (find) {
            // Following prev from the target gives the path from target back to start, with both
            // included. When start equals target, the path has one node.
            XZFAStarNode path_current = closedList[closedList.Count - 1];
            do {
                path.Add(path_current);
                path_current = path_current.prev;
            } while (path_current != null);
            return path;
        } else
            return null;
    }

    // 生成寻路图，无障碍物，但是寻路图还是整层
    private void GeneratePathFindingGraph() {
        graph = new XZFAStarNode[mapSizeX, mapSizeY];
        for (int i = 0; i < mapSizeX; i++) {
            for (int j = 0; j < mapSizeY; j++) {
                graph[i, j] = new XZFAStarNode();
            }
        }

        for (int i = 0; i < mapSizeX; i++) {
            for (int j = 0; j < mapSizeY; j++) {
                graph[i, j].x = i;
                graph[i, j].y = j;

                //上下左右邻边节点
                if (i > 0)
                    graph[i, j].neighbours.Add(graph[i - 1, j]);
                if (i < mapSizeX - 1)
                    graph[i, j].neighbours.Add(graph[i + 1, j]);
                if (j > 0)
                    graph[i, j].neighbours.Add(graph[i, j - 1]);
                if (j < mapSizeY - 1)
                    graph[i, j].neighbours.Add(graph[i, j + 1]);
            }
        }
    }
}
