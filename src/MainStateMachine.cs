namespace Fenratro
{
    public class MainStateMachine
    {
        public void SendEvent(string eventName, object args) { }
    }
}
