/*
 * A placeholder power that is already expired, has type Non and disposes nothing, so callers can
 * handle it like any finished power.
 */
using UnityEngine;

namespace SuperPowers
{
    /// <summary>
    /// Used to create a super power without a power to avoid null pointer exceptions.
    /// </summary>
    public class EmptyPower : ISuperPower
    {

        public SuperPower PowerType
        {
            get { return SuperPower.None; }
        }

        public bool Expired
        {
            get
            {
                return true;
            }
        }

        public void Dispose()
        {
        }
    }

}
