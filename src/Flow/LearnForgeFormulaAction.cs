namespace Fenratro.Flow
{
    public class LearnForgeFormulaAction
    {
        public string forgeId;
        public Status GetValue() { return default; }
    }
}
