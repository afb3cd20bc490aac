using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>
    /// A formula row, e.g. "fm_repair	price * (maxDurability - durability) / maxDurability": numbers, named variables,
    /// + - * / and parentheses, computed in floating point and rounded down to an int.
    /// </summary>
    [DelimitedRecord("\t")]
    public class FormulaItem : Item
    {
        private string _formula;
        [FieldOrder(5)]
        [DisplayName("公式")]
        public string Formula
        {
            get => _formula;
            set
            {
                if (_formula == value) return;
                _formula = value;
                OnPropertyChanged(nameof(Formula));
            }
        }

        public int Evaluate(Dictionary<string, int> args)
        {
            return (int)Math.Floor(new Parser(this, args).Run());
        }

        public int Evaluate(params (string name, int value)[] args)
        {
            return Evaluate(args.ToDictionary(a => a.name, a => a.value));
        }

        private class Parser
        {
            private readonly FormulaItem item;
            private readonly string text;
            private readonly Dictionary<string, int> args;
            private int pos;

            public Parser(FormulaItem item, Dictionary<string, int> args)
            {
                this.item = item;
                this.text = item.Formula ?? string.Empty;
                this.args = args ?? new Dictionary<string, int>();
            }

            public double Run()
            {
                double value = Sum();
                if (Peek() != '\0')
                    throw Error("unexpected '" + Peek() + "'");
                return value;
            }

            private double Sum()
            {
                double value = Product();
                for (char c = Peek(); c == '+' || c == '-'; c = Peek())
                {
                    pos++;
                    value = c == '+' ? value + Product() : value - Product();
                }
                return value;
            }

            private double Product()
            {
                double value = Factor();
                for (char c = Peek(); c == '*' || c == '/'; c = Peek())
                {
                    pos++;
                    double right = Factor();
                    if (c == '/' && right == 0)
                        throw new DivideByZeroException($"公式 {item.Id} : {text} 除以 0");
                    value = c == '*' ? value * right : value / right;
                }
                return value;
            }

            private double Factor()
            {
                char c = Peek();
                if (c == '+' || c == '-')
                {
                    pos++;
                    return c == '-' ? -Factor() : Factor();
                }
                if (c == '(')
                {
                    pos++;
                    double value = Sum();
                    if (Peek() != ')')
                        throw Error("')' expected");
                    pos++;
                    return value;
                }

                int start = pos;
                if (char.IsDigit(c) || c == '.')
                {
                    while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
                    return double.Parse(text.Substring(start, pos - start), CultureInfo.InvariantCulture);
                }
                if (char.IsLetter(c) || c == '_')
                {
                    while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_')) pos++;
                    string name = text.Substring(start, pos - start);
                    if (!args.TryGetValue(name, out int value))
                        throw Error($"no value for '{name}'");
                    return value;
                }
                throw Error(c == '\0' ? "unexpected end" : "unexpected '" + c + "'");
            }

            private char Peek()
            {
                while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
                return pos < text.Length ? text[pos] : '\0';
            }

            private FormatException Error(string message)
            {
                return new FormatException($"公式 {item.Id} : {text} 第 {pos + 1} 字 : {message}");
            }
        }
    }
}
