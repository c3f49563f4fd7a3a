using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    /// <summary>
    /// Hexagonal Rule Tile deriving from HexagonalRuleTile
    /// This rule tile is used to describe a hexagonal tile and references its own type as its neighbours in RuleTiles
    /// </summary>
    public class HexagonalRuleTile<T> : HexagonalRuleTile
    {
        /// <summary>
        /// A reference to the type of its own
        /// </summary>
        public sealed override Type m_NeighborType
        {
            // Neighbour rules compare against tiles of type T.
            get { return typeof(T); }
        }
    }
}
