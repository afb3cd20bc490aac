using System.Collections.Generic;

namespace Fenratro.Data
{
    public class FormulaItem : Fenratro.Data.Item
    {
        public int Evaluate(Dictionary<string, int> args) { return default; }
        public int Evaluate(params (string name, int value)[] args) { return default; }
    }
}
