using System;
using UnityEngine;

namespace fenladex.gui
{
    /// <summary>
    /// An in and out animation; Done is raised each time one ends.
    /// </summary>
    public abstract class Anim : MonoBehaviour
    {
        public enum InOut { In, Out }

        /// <summary>
        /// Seconds before the In animation starts.
        /// </summary>
        public float Delay;

        /// <summary>
        /// Seconds before the Out animation starts.
        /// </summary>
        public float DelayOut;

        public event Action Done;

        public abstract void StartAnim(InOut inOut);

        protected void RaiseDone()
        {
            if (Done != null)
            {
                Done();
            }
        }
    }
}
