namespace Fenratro.Events
{
    /// <summary>Shows each hint the game sends (here: writes it to the log).</summary>
    public static class HintReceiver
    {
        public static void Register(EventManager events)
        {
            events.Register<HintEventArgs>(Show);
        }

        static void Show(HintEventArgs hint)
        {
            Logger.Log($"提示 {hint}");
        }
    }
}
