using System;

namespace Fenratro
{
    public class EventManager
    {
        public void Send(EventArgs e) { }
    }
}
