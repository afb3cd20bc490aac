using System;

namespace Fenratro.Utility
{
    public class Timer
    {
        public Timer(float seconds, Action callback) { }
        public void Start() { }
    }
}
