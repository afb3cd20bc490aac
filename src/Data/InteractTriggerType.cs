namespace Fenratro.Data
{
    public enum InteractTriggerType
    {
        None,
        Up,
        Down
    }
}
