using UnityEngine;

namespace PlayerAvatar
{
    /// <summary>
    /// Maps progress x in 0..1 to sin(3 * x^1.8); x = 1 gives sin(3), about 0.14.
    /// </summary>
    public class SinusoidalJump : Tween
    {
        public float Progress(float x)
        {
            return Mathf.Sin(3f * Mathf.Pow(x, 0.3f) * Mathf.Pow(x, 1.5f));
        }
    }
}
