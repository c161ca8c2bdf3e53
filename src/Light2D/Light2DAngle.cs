using UnityEngine;

namespace Light2D
{
    public static class Light2DAngle
    {
        /// <summary>
        /// Keeps a value within 0 to 360: a smaller one gives 0, a larger one 360.
        /// </summary>
        public static float Clamp360(float value)
        {
            return Mathf.Clamp(value, 0f, 360f);
        }
    }
}
