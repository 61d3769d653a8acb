using System.Collections.Generic;

namespace SolveLin.SpatialPartioning
{
    /// <summary>
    /// The octree nodes met at one distance along a ray
    /// (the values of a DistanceIndicesMultiMap).
    /// </summary>
    public class IndicesList : List<OctTreeNode>
    {
        public IndicesList()
        {
        }
    }
}
