// Stand-in for Unity's tilemaps (UnityEngine.Tilemaps): Tilemap with cells of size 1 from its
// transform's position, TileBase, Tile; and HexagonalRuleTile of the 2D Tilemap Extras.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }

    public class Tile : TileBase
    {
        public Sprite sprite;
    }

    public class Tilemap : Component
    {
        Dictionary<Vector3Int, TileBase> painted = new Dictionary<Vector3Int, TileBase>();
        // Instantiate copies fields as they are, so a copy starts with the original's cells and
        // owner: it takes its own cells on first use.
        StrongBox<Tilemap> owner;

        public Tilemap() { owner = new StrongBox<Tilemap>(this); }

        /// <summary>The painted cells; physics reads them.</summary>
        internal Dictionary<Vector3Int, TileBase> cells
        {
            get
            {
                if (owner.Value != (object)this)
                {
                    painted = new Dictionary<Vector3Int, TileBase>(painted);
                    owner = new StrongBox<Tilemap>(this);
                }
                return painted;
            }
        }

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) cells.Remove(position);
            else cells[position] = tile;
        }
        public TileBase GetTile(Vector3Int position) => cells.TryGetValue(position, out var tile) ? tile : null;

        public Vector3Int WorldToCell(Vector3 world) => LocalToCell(world - transform.position);
        public Vector3Int LocalToCell(Vector3 local) => new Vector3Int(Mathf.FloorToInt(local.x), Mathf.FloorToInt(local.y), Mathf.FloorToInt(local.z));
        public Vector3 CellToLocalInterpolated(Vector3 cell) => cell;

        /// <summary>The bounds of the painted cells: from the lowest cell's corner to the highest cell + 1.</summary>
        public Bounds localBounds
        {
            get
            {
                if (cells.Count == 0) return new Bounds();
                int minX = int.MaxValue, minY = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue;
                foreach (var c in cells.Keys)
                {
                    minX = Math.Min(minX, c.x); minY = Math.Min(minY, c.y);
                    maxX = Math.Max(maxX, c.x); maxY = Math.Max(maxY, c.y);
                }
                return new Bounds(new Vector3(minX, minY), new Vector3(maxX + 1, maxY + 1));
            }
        }
    }
}

namespace UnityEngine
{
    /// <summary>2D Tilemap Extras' hexagonal rule tile: the project's generic subclass overrides the neighbour type.</summary>
    public class HexagonalRuleTile : Tilemaps.TileBase
    {
        public virtual Type m_NeighborType => null;
    }
}
