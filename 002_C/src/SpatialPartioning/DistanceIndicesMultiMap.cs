using System.Collections.Generic;

namespace SolveLin.SpatialPartioning
{
    /// <summary>
    /// Octree nodes sorted by their distance along a ray, nearest first.
    /// Nodes met at the same distance share the IndicesList of that distance.
    /// </summary>
    public class DistanceIndicesMultiMap : SortedList<float, IndicesList>
    {
        public DistanceIndicesMultiMap()
        {
        }

        /// <summary>
        /// Adds aNode to the list of nodes at aDistance, creating that list when it is the first.
        /// </summary>
        /// <param name="aDistance">distance along the ray</param>
        /// <param name="aNode">node met at that distance</param>
        public void Add(float aDistance, OctTreeNode aNode)
        {
            IndicesList lNodes;
            if (!TryGetValue(aDistance, out lNodes))
            {
                lNodes = new IndicesList();
                base.Add(aDistance, lNodes);
            }
            lNodes.Add(aNode);
        }
    }
}
