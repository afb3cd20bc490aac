using System;
using System.Globalization;
using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>
    /// 技能範圍欄位："種類,range,radius,direction,degree"，種類與數值同 SkillNodeItem.ChangeSelector (例 "circle,0,3")
    /// </summary>
    public class SelectorConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            if (string.IsNullOrWhiteSpace(from))
                return null;

            string[] parts = from.Split(',');
            float[] values = new float[4];
            for (int i = 1; i < parts.Length && i <= values.Length; i++)
            {
                if (!float.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out values[i - 1]))
                    throw new ConvertException(from, typeof(UnitSelector), $"'{parts[i]}' 不是數字");
            }

            var node = new SkillNodeItem();
            node.ChangeSelector(parts[0].Trim(), values[0], values[1], values[2], values[3]);
            if (node.Selector == null)
                throw new ConvertException(from, typeof(UnitSelector), $"沒有這種範圍 '{parts[0]}'");
            return node.Selector;
        }
    }
}
