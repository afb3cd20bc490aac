using System;
using UnityEngine;

namespace Fenratro.Utility
{
    /// <summary>Runs callback once, seconds (game time) after Start, on the frame tick.</summary>
    public class Timer
    {
        readonly float seconds;
        readonly Action callback;

        public Timer(float seconds, Action callback)
        {
            this.seconds = seconds;
            this.callback = callback;
        }

        public void Start()
        {
            new GameObject("Timer").AddComponent<Runner>().timer = this;
        }

        class Runner : MonoBehaviour
        {
            internal Timer timer;
            float elapsed;

            void Update()
            {
                elapsed += Time.deltaTime;
                if (elapsed < timer.seconds)
                    return;
                Destroy(gameObject);
                timer.callback?.Invoke();
            }
        }
    }
}
