// Stand-in for spine-unity's SkeletonUtility and SkeletonUtilityBone: registered constraints update each frame.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity {
    public class SkeletonUtility : MonoBehaviour {
        private List<SkeletonUtilityConstraint> constraints = new();

        public void RegisterConstraint(SkeletonUtilityConstraint constraint) {
            if (!constraints.Contains(constraint)) constraints.Add(constraint);
        }

        public void UnregisterConstraint(SkeletonUtilityConstraint constraint) { constraints.Remove(constraint); }

        private void Update() {
            foreach (SkeletonUtilityConstraint constraint in constraints.ToArray()) constraint.DoUpdate();
        }
    }

    /// <summary>
    /// Empty here; in spine-unity it syncs a transform with a skeleton bone.
    /// </summary>
    public class SkeletonUtilityBone : MonoBehaviour { }
}
