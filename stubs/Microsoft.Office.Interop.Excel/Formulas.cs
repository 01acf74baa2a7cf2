// Stand-in for Excel (Microsoft.Office.Interop.Excel): works out a cell's formula for its value
// (see Application.cs). It knows what the suite's sheets write: IF, the comparisons, references to
// cells of the same sheet, text and numbers. Other formulas give Excel's #NAME? error value.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Evaluates a formula by recursive descent over its text, with at as the read position.
    /// Expression reads an operand and at most one comparison, and Operand reads a literal, an IF
    /// or a cell reference. A referenced cell's formula is evaluated anew on each read, with no
    /// cached result.
    /// </summary>
    internal class Formulas
    {
        private readonly string text;
        private readonly Worksheet sheet;
        private int at;

        private Formulas(string text, Worksheet sheet) { this.text = text; this.sheet = sheet; }

        internal static object Evaluate(string formula, Worksheet sheet)
        {
            try
            {
                var f = new Formulas(formula.Substring(1), sheet);
                object value = f.Expression();
                f.Space();
                return f.at == f.text.Length ? value : "#NAME?";
            }
            catch (FormatException)
            {
                return "#NAME?";
            }
        }

        private void Space() { while (at < text.Length && text[at] == ' ') at++; }

        private object Expression()
        {
            object left = Operand();
            Space();
            var op = Regex.Match(text.Substring(at), "^(<>|<=|>=|=|<|>)");
            if (!op.Success) return left;
            at += op.Length;
            object right = Operand();
            int order = Compare(left, right);
            switch (op.Value)
            {
                case "<>": return order != 0;
                case "=": return order == 0;
                case "<": return order < 0;
                case ">": return order > 0;
                case "<=": return order <= 0;
                default: return order >= 0;
            }
        }

        private object Operand()
        {
            Space();
            var rest = text.Substring(at);
            Match m;
            if ((m = Regex.Match(rest, "^\"((?:[^\"]|\"\")*)\"")).Success)
            {
                at += m.Length;
                return m.Groups[1].Value.Replace("\"\"", "\"");
            }
            if ((m = Regex.Match(rest, @"^-?[0-9]+(\.[0-9]+)?")).Success)
            {
                at += m.Length;
                return double.Parse(m.Value, CultureInfo.InvariantCulture);
            }
            if ((m = Regex.Match(rest, @"^(TRUE|FALSE)\b", RegexOptions.IgnoreCase)).Success)
            {
                at += m.Length;
                return m.Value.ToUpperInvariant() == "TRUE";
            }
            if ((m = Regex.Match(rest, @"^IF\s*\(", RegexOptions.IgnoreCase)).Success)
            {
                at += m.Length;
                object condition = Expression();
                Expect(',');
                object yes = Expression();
                object no = false;
                Space();
                if (at < text.Length && text[at] == ',') { at++; no = Expression(); }
                Expect(')');
                return Convert.ToBoolean(condition) ? yes : no;
            }
            if ((m = Regex.Match(rest, @"^\$?[A-Za-z]{1,3}\$?[0-9]+")).Success)
            {
                at += m.Length;
                var (row, column, _, _) = Range.Parse(m.Value);
                var cell = sheet.Cell(row, column, false);
                return cell == null ? null : cell.Formula != null ? Evaluate(cell.Formula, sheet) : cell.Value;
            }
            throw new FormatException();
        }

        private void Expect(char c)
        {
            Space();
            if (at >= text.Length || text[at] != c) throw new FormatException();
            at++;
        }

        /// <summary>Compares as Excel does: an empty cell equals "" and 0; numbers before text; text ignores case.</summary>
        private static int Compare(object a, object b)
        {
            if (a == null) a = b is double ? (object)0.0 : b is bool ? (object)false : "";
            if (b == null) b = a is double ? (object)0.0 : a is bool ? (object)false : "";
            if (a is double x && b is double y) return x.CompareTo(y);
            if (a is double) return -1;
            if (b is double) return 1;
            // Booleans reach here as the text "True" or "False" and sort among other text, whereas
            // Excel sorts TRUE and FALSE after all text.
            return string.Compare(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }
    }
}
