/*
 * Maps progress x to -6(1-x)·log10(1-x), which is 0 at x = 0.
 */
using System;
using UnityEngine;

namespace PlayerAvatar
{
    public class LogaritmicJump : Tween
    {
        public float Progress(float x)
        {
            x = -(x - 1);
            return -6*x*Mathf.Log10(x);
        }
    }
}
