/*
 * A cell of the path-search graph, with its grid coordinates, cost values, a link to a previous
 * node and its neighbours.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 寻路图中的一格
/// </summary>
public class XZFAStarNode {
    public int x;
    public int y;
    public int g;
    public int f;
    public XZFAStarNode prev;
    public List<XZFAStarNode> neighbours = new List<XZFAStarNode>();

    // f = g + 到终点的曼哈顿距离
    public void CalculateF(int targetX, int targetY) {
        // A node at (2, 3) with g 4 and target (5, 1) gets f = 4 + 3 + 2 = 9.
        f = g + Mathf.Abs(x - targetX) + Mathf.Abs(y - targetY);
    }
}
