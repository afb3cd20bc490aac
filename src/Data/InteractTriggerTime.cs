namespace Fenratro.Data
{
    public enum InteractTriggerTime
    {
        AreaFriendlyChanged,
        MadnessChanged,
        MoralChanged
    }
}
