/*
 * Checks text input as a bounded 32-bit integer or as a yes/no value.
 */
using System;
using System.Web;
using Microsoft.VisualBasic;

namespace Caltenix.DataType
{
    public class TypeCheck
    {
        /// <summary>
        /// 数字类型检查
        /// </summary>
        public bool IsInt32(string Value, int MinValue, int MaxValue)
        {
            // IsNumeric and int.TryParse must both pass, and both bounds are inclusive: "42" with
            // 1 and 100 passes, "3.5" fails TryParse, and "2147483648" is numeric but overflows
            // int, so it fails as well.
            if (
                !Information.IsNumeric(Value)
                )
            {
                return false;
            }
            int IntValue;
            if (!int.TryParse(Value, out IntValue))
            {
                return false;
            }
            if (
                IntValue < MinValue
                ||
                IntValue > MaxValue
                )
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 布尔类型检查
        /// </summary>
        public bool IsBoolean(string Value)
        {
            // Matching is case-insensitive, so TRUE or False pass, while yes, no or surrounding
            // spaces fail; a null Value throws at ToLower.
            string ConvertValue = Value.ToLower();
            if(
                ConvertValue == "true"
                ||
                ConvertValue == "false"
                ||
                ConvertValue == "1"
                ||
                ConvertValue == "0")
            {
                return true;
            }
            return false;
        }
    }
}
