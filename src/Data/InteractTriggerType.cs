namespace Fenratro.Data
{
    public enum InteractTriggerType
    {
        Down,
        None,
        Up
    }
}
