using UnityEngine;

namespace Light2D
{
    public static class Tools
    {
        /// <summary>
        /// One factor for a 2D scale: the x or the y factor, whichever is larger in size, with its
        /// sign kept, so a mirrored scale gives a negative factor.
        /// </summary>
        public static float GetScaleBase(Vector3 scale)
        {
            return Mathf.Abs(scale.x) >= Mathf.Abs(scale.y) ? scale.x : scale.y;
        }
    }
}
