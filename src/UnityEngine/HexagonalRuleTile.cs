/*
 * Generic hexagonal rule tile whose neighbor rule type is fixed to the type argument T.
 */
using UnityEngine.Tilemaps;
using UnityEngine.EventSystems;


namespace UnityEngine
{
    public class HexagonalRuleTile<T> : HexagonalRuleTile
    {
        public sealed override System.Type m_NeighborType
        {
            get { return typeof(T); }
        }
    }
}
