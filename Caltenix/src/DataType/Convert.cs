/*
 * Turns arbitrary objects into booleans, numbers, chars and dates. Each numeric, char or date
 * method falls back to a caller-supplied default whenever the conversion fails or the result lies
 * outside an inclusive MinValue..MaxValue range. Most scalar methods come in pairs: one only
 * returns the value, and the other also reports through IsError whether the default was used.
 * Array overloads apply the same test element by element, with either one shared default or a
 * parallel default array. The remaining methods split delimited strings into lists, and join
 * lists, arrays or a DataView column back into separator-joined text with string items in single
 * quotes. Every method is static and none keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Data;

namespace Caltenix.DataType
{


    /// <remarks>
    /// Explain:
    ///     数据类型转换处理类
    /// </remarks>

    public class Convert
    {
        /// <summary>
        /// Matches the lowercased text of Value against fixed spellings. "true", "1" and "-1" give
        /// true; "false" and "0" give false. Anything else, such as "yes" or " true" with a leading
        /// space, returns DefaultValue with IsError set. ToLower is what lets "TRUE" match, and
        /// also a Boolean true, whose ToString is "True". Value must not be null, because ToString
        /// is called on it outside any try block.
        /// </summary>
        public static Boolean ToBoolean(object Value, Boolean DefaultValue, out Boolean IsError)
        {
            string mValue = Value.ToString().ToLower();

            if (mValue == "true" || mValue == "1" || mValue == "-1")
            {
                IsError = false;
                return true;
            }
            else if (mValue == "false" || mValue == "0")
            {
                IsError = false;
                return false;
            }
            else
            {
                IsError = true;
                return DefaultValue;
            }
        }

        /// <summary>
        /// Uses the same matching as the overload above but does not report whether DefaultValue
        /// was used. For example, ToBoolean("No", true) returns true, because "no" matches neither
        /// list.
        /// </summary>
        public static Boolean ToBoolean(object Value, Boolean DefaultValue)
        {
            string mValue = Value.ToString().ToLower();

            if (mValue == "true" || mValue == "1" || mValue == "-1")
            {
                return true;
            }
            else if (mValue == "false" || mValue == "0")
            {
                return false;
            }
            else
                return DefaultValue;
        }

        /// <summary>
        /// Delegates with AllowNull and AllowEmpty both false, so a null Value returns DefaultValue
        /// before any conversion is tried.
        /// </summary>
        public static Byte ToByte(object Value,Byte MinValue,Byte MaxValue,Byte DefaultValue)
        {
            return ToByte(Value, MinValue, MaxValue, DefaultValue, false, false);
        }

        /// <summary>
        /// Converts with System.Convert.ToByte and returns DefaultValue when the conversion throws
        /// or the byte lies outside MinValue..MaxValue inclusive. For example, "300" overflows a
        /// byte, and "50" with range 10..40 fails the bound check; both give DefaultValue.
        /// </summary>
        public static Byte ToByte(object Value, Byte MinValue, Byte MaxValue, Byte DefaultValue, Boolean AllowNull, Boolean AllowEmpty)
        {
            // A null Value reaches System.Convert.ToByte only when AllowNull is true. That call
            // then yields 0, which is range-checked like any other result, so with MinValue 1 a
            // null still ends as DefaultValue.
            if (Value == null)
            {
                if (!AllowNull)
                {
                    return DefaultValue;
                }
            }

            try
            {
                Byte ReturnValue = System.Convert.ToByte(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    return DefaultValue;
                }

                return ReturnValue;
            }
            catch
            {
                return DefaultValue;
            }
        }

        /// <summary>
        /// Uses the same conversion and inclusive bound test as above, with IsError true whenever
        /// DefaultValue is returned. There is no separate null check, so a null Value converts to 0
        /// and is then range-checked.
        /// </summary>
        public static Byte ToByte(object Value, Byte MinValue, Byte MaxValue, Byte DefaultValue, out Boolean IsError)
        {
            try
            {
                Byte ReturnValue = System.Convert.ToByte(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    IsError = true;
                    return DefaultValue;
                }
                IsError = false;
                return ReturnValue;
            }
            catch
            {
                IsError = true;
                return DefaultValue;
            }
        }

        public static Byte[] ToByteArray(object Value, Byte MinValue, Byte MaxValue, Byte[] DefaultValue)
        {
            return new Byte[0];
        }

        /// <summary>
        /// Converts each element independently into a result of the same length. Any element that
        /// throws or falls outside the bounds gets the single DefaultValue. An empty input gives an
        /// empty array, and a null Value array throws at Value.Length.
        /// </summary>
        public static Byte[] ToByteArray(object [] Value, Byte MinValue, Byte MaxValue, Byte DefaultValue)
        {
            Byte[] ReturnValue = new Byte[Value.Length];
            Byte tValue;

            for(int i = 0;i<Value.Length;i++)
            {
                try
                {
                     tValue = System.Convert.ToByte(Value[i]);

                     if (tValue < MinValue || tValue > MaxValue)
                     {
                         ReturnValue[i] = DefaultValue;
                     }
                     else
                     {
                         ReturnValue[i] = tValue;
                     }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue;
                }
            }
            return ReturnValue;

        }

        /// <summary>
        /// Works like the overload above, but a failed element i takes DefaultValue[i], so
        /// DefaultValue must have at least Value.Length entries. With a shorter array the fallback
        /// itself throws an IndexOutOfRangeException, and that exception leaves the method.
        /// </summary>
        public static Byte[] ToByteArray(object[] Value, Byte MinValue, Byte MaxValue, Byte[] DefaultValue)
        {
            Byte[] ReturnValue = new Byte[Value.Length];
            Byte tValue;

            for (int i = 0; i < Value.Length; i++)
            {
                try
                {
                    tValue = System.Convert.ToByte(Value[i]);

                    if (tValue < MinValue || tValue > MaxValue)
                    {
                        ReturnValue[i] = DefaultValue[i];
                    }
                    else
                    {
                        ReturnValue[i] = tValue;
                    }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue[i];
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// System.Convert.ToChar accepts a one-character string or an integral code. So "ab" or ""
        /// throws and returns DefaultValue, while 65 becomes 'A'. The bound test then compares
        /// character codes: with range 'a'..'z', an 'A' (65) is below 'a' (97) and is replaced.
        /// </summary>
        public static char ToChar(object Value, char MinValue, char MaxValue, char DefaultValue)
        {
            try
            {
                char ReturnValue = System.Convert.ToChar(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    return DefaultValue;
                }

                return ReturnValue;
            }
            catch
            {
                return DefaultValue;
            }
        }

        /// <summary>
        /// Uses the same conversion and code-based range test, with IsError telling the caller that
        /// DefaultValue came back.
        /// </summary>
        public static char ToChar(object Value, char MinValue, char MaxValue, char DefaultValue,out bool IsError)
        {
            try
            {
                char ReturnValue = System.Convert.ToChar(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    IsError = true;
                    return DefaultValue;
                }
                IsError = false;
                return ReturnValue;
            }
            catch
            {
                IsError = true;
                return DefaultValue;
            }
        }

        /// <summary>
        /// Element-wise version with one shared fallback. Each element is converted, checked and,
        /// on failure, replaced on its own, so one bad element does not affect the others.
        /// </summary>
        public static char[] ToChar(object [] Value, char MinValue, char MaxValue, char DefaultValue)
        {
            char[] ReturnValue = new char[Value.Length];
            char tValue;

            for(int i = 0;i<Value.Length;i++)
            {
                try
                {
                     tValue = System.Convert.ToChar(Value[i]);

                     if (tValue < MinValue || tValue > MaxValue)
                     {
                         ReturnValue[i] = DefaultValue;
                     }
                     else
                     {
                         ReturnValue[i] = tValue;
                     }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue;
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Parallel-default version: element i falls back to DefaultValue[i], which must exist for
        /// every index of Value.
        /// </summary>
        public static char[] ToChar(object[] Value, char MinValue, char MaxValue, char[] DefaultValue)
        {
            char[] ReturnValue = new char[Value.Length];
            char tValue;

            for (int i = 0; i < Value.Length; i++)
            {
                try
                {
                    tValue = System.Convert.ToChar(Value[i]);

                    if (tValue < MinValue || tValue > MaxValue)
                    {
                        ReturnValue[i] = DefaultValue[i];
                    }
                    else
                    {
                        ReturnValue[i] = tValue;
                    }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue[i];
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Uses Visual Basic's IsDate test as the gate rather than catching an exception, so
        /// System.Convert.ToDateTime runs only for values IsDate accepts; that conversion sits
        /// outside any try block. The range test is inclusive at both ends, so a value equal to
        /// MinValue or MaxValue is returned with IsError false.
        /// </summary>
        public static DateTime ToDateTime(object Value, DateTime MinValue, DateTime MaxValue, DateTime DefaultValue, out bool IsError)
        {
            if (!Microsoft.VisualBasic.Information.IsDate(Value))
            {
                IsError = true;
                return DefaultValue;
            }

            DateTime ReturnValue = System.Convert.ToDateTime(Value);

            if (ReturnValue < MinValue || ReturnValue > MaxValue)
            {
                IsError = true;
                return DefaultValue;
            }

            IsError = false;
            return ReturnValue;
        }

        /// <summary>
        /// Applies the same IsDate gate and inclusive range test, without the error flag.
        /// </summary>
        public static DateTime ToDateTime(object Value, DateTime MinValue, DateTime MaxValue, DateTime DefaultValue)
        {
            if (!Microsoft.VisualBasic.Information.IsDate(Value))
            {
                return DefaultValue;
            }

            DateTime ReturnValue = System.Convert.ToDateTime(Value);

            if (ReturnValue < MinValue || ReturnValue > MaxValue)
            {
                return DefaultValue;
            }

            return ReturnValue;
        }

        /// <summary>
        /// Returns DefaultValue when System.Convert.ToSingle throws or the result lies outside
        /// MinValue..MaxValue. A NaN result passes the test, because both comparisons with NaN are
        /// false, and is returned as it is.
        /// </summary>
        public static float ToSingle(object Value, float MinValue, float MaxValue, float DefaultValue)
        {
            try
            {
                float ReturnValue = System.Convert.ToSingle(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    return DefaultValue;
                }

                return ReturnValue;
            }
            catch
            {
                return DefaultValue;
            }
        }

        /// <summary>
        /// Reports through IsError whether DefaultValue was substituted, under the same rules as
        /// the overload above, including NaN passing the bound test.
        /// </summary>
        public static float ToSingle(object Value, float MinValue, float MaxValue, float DefaultValue,out bool IsError)
        {
            try
            {
                float ReturnValue = System.Convert.ToSingle(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    IsError = true;
                    return DefaultValue;
                }
                IsError = false;
                return ReturnValue;
            }
            catch
            {
                IsError = true;
                return DefaultValue;
            }
        }

        /// <summary>
        /// Converts each element to float with System.Convert.ToSingle, using the shared
        /// DefaultValue as the fallback. Returns a float array of the input's length.
        /// </summary>
        public static float[] ToChar(object [] Value, float MinValue, float MaxValue, float DefaultValue)
        {
            float[] ReturnValue = new float[Value.Length];
            float tValue;

            for(int i = 0;i<Value.Length;i++)
            {
                try
                {
                     tValue = System.Convert.ToSingle(Value[i]);

                     if (tValue < MinValue || tValue > MaxValue)
                     {
                         ReturnValue[i] = DefaultValue;
                     }
                     else
                     {
                         ReturnValue[i] = tValue;
                     }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue;
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Element-wise float conversion in which element i falls back to DefaultValue[i].
        /// DefaultValue needs at least as many entries as Value.
        /// </summary>
        public static float[] ToSingle(object[] Value, float MinValue, float MaxValue, float[] DefaultValue)
        {
            float[] ReturnValue = new float[Value.Length];
            float tValue;

            for (int i = 0; i < Value.Length; i++)
            {
                try
                {
                    tValue = System.Convert.ToSingle(Value[i]);

                    if (tValue < MinValue || tValue > MaxValue)
                    {
                        ReturnValue[i] = DefaultValue[i];
                    }
                    else
                    {
                        ReturnValue[i] = tValue;
                    }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue[i];
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// decimal has no NaN, so every result is either inside the inclusive bounds or replaced.
        /// System.Convert.ToDecimal throws OverflowException for a double beyond decimal's range,
        /// and that also returns DefaultValue.
        /// </summary>
        public static decimal ToDecimal(object Value, decimal MinValue, decimal MaxValue, decimal DefaultValue)
        {
            try
            {
                decimal ReturnValue = System.Convert.ToDecimal(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    return DefaultValue;
                }

                return ReturnValue;
            }
            catch
            {
                return DefaultValue;
            }
        }

        /// <summary>
        /// Same decimal rules, with IsError true exactly when DefaultValue is returned.
        /// </summary>
        public static decimal ToDecimal(object Value, decimal MinValue, decimal MaxValue, decimal DefaultValue, out bool IsError)
        {
            try
            {
                decimal ReturnValue = System.Convert.ToDecimal(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    IsError = true;
                    return DefaultValue;
                }
                IsError = false;
                return ReturnValue;
            }
            catch
            {
                IsError = true;
                return DefaultValue;
            }
        }

        /// <summary>
        /// Shared-default element-wise decimal conversion; an empty Value returns an empty array.
        /// </summary>
        public static decimal[] ToDecimal(object[] Value, decimal MinValue, decimal MaxValue, decimal DefaultValue)
        {
            decimal[] ReturnValue = new decimal[Value.Length];
            decimal  tValue;

            for (int i = 0; i < Value.Length; i++)
            {
                try
                {
                    tValue = System.Convert.ToDecimal(Value[i]);
                    if (tValue < MinValue || tValue > MaxValue)
                    {
                        ReturnValue[i] = DefaultValue;
                    }
                    else
                    {
                        ReturnValue[i] = tValue;
                    }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue;
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Per-element decimal fallback from DefaultValue[i]. Both the range case and the exception
        /// case index DefaultValue, so its length must cover Value.
        /// </summary>
        public static decimal[] ToDecimal(object[] Value, decimal MinValue, decimal MaxValue, decimal[] DefaultValue)
        {
            decimal[] ReturnValue = new decimal[Value.Length];
            decimal tValue;

            for (int i = 0; i < Value.Length; i++)
            {
                try
                {
                    tValue = System.Convert.ToDecimal(Value[i]);

                    if (tValue < MinValue || tValue > MaxValue)
                    {
                        ReturnValue[i] = DefaultValue[i]; ;
                    }
                    else
                    {
                        ReturnValue[i] = tValue;
                    }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue[i];
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Double conversion with the inclusive bound test. As with ToSingle, the comparisons do
        /// not catch NaN. Infinities compare normally and are replaced unless the bounds are
        /// themselves infinite.
        /// </summary>
        public static double ToDouble(object Value, double MinValue, double MaxValue, double DefaultValue)
        {
            try
            {
                double ReturnValue = System.Convert.ToDouble(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    return DefaultValue;
                }

                return ReturnValue;
            }
            catch
            {
                return DefaultValue;
            }
        }

        /// <summary>
        /// Reports through IsError whether DefaultValue was used, under the same double rules.
        /// </summary>
        public static double ToDouble(object Value, double MinValue, double MaxValue, double DefaultValue, out bool IsError)
        {
            try
            {
                double ReturnValue = System.Convert.ToDouble(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    IsError = true;
                    return DefaultValue;
                }
                IsError = false;
                return ReturnValue;
            }
            catch
            {
                IsError = true;
                return DefaultValue;
            }
        }

        /// <summary>
        /// Shared-default element-wise double conversion, producing an array the length of Value.
        /// </summary>
        public static double[] ToDouble(object[] Value, double MinValue, double MaxValue, double DefaultValue)
        {
            double[] ReturnValue = new double[Value.Length];
            double tValue;

            for (int i = 0; i < Value.Length; i++)
            {
                try
                {
                    tValue = System.Convert.ToDouble(Value[i]);

                    if (tValue < MinValue || tValue > MaxValue)
                    {
                        ReturnValue[i] = DefaultValue;
                    }
                    else
                    {
                        ReturnValue[i] = tValue;
                    }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue;
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Element-wise double conversion in which element i falls back to DefaultValue[i], which
        /// must exist for every index.
        /// </summary>
        public static double[] ToDouble(object[] Value, double MinValue, double MaxValue, double[] DefaultValue)
        {
            double[] ReturnValue = new double[Value.Length];
            double tValue;

            for (int i = 0; i < Value.Length; i++)
            {
                try
                {
                    tValue = System.Convert.ToDouble(Value[i]);

                    if (tValue < MinValue || tValue > MaxValue)
                    {
                        ReturnValue[i] = DefaultValue[i];
                    }
                    else
                    {
                        ReturnValue[i] = tValue;
                    }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue[i];
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// System.Convert.ToInt16 rounds a floating value to the nearest integer, ties to even,
        /// before the bound test, so 2.5 becomes 2 and 3.5 becomes 4. A string such as "2.5" throws
        /// FormatException and yields DefaultValue. Values beyond the Int16 range throw
        /// OverflowException, which also gives DefaultValue.
        /// </summary>
        public static short ToInt16(object Value, short MinValue, short MaxValue, short DefaultValue)
        {
            try
            {
                short ReturnValue = System.Convert.ToInt16(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    return DefaultValue;
                }

                return ReturnValue;
            }
            catch
            {
                return DefaultValue;
            }
        }

        /// <summary>
        /// Same Int16 rounding and bounds, with IsError true exactly when DefaultValue is returned.
        /// </summary>
        public static short ToInt16(object Value, short MinValue, short MaxValue, short DefaultValue, out bool IsError)
        {
            try
            {
                short ReturnValue = System.Convert.ToInt16(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    IsError = true;
                    return DefaultValue;
                }
                IsError = false;
                return ReturnValue;
            }
            catch
            {
                IsError = true;
                return DefaultValue;
            }
        }

        /// <summary>
        /// Shared-default element-wise Int16 conversion.
        /// </summary>
        public static short[] ToInt16(object[] Value, short MinValue, short MaxValue, short DefaultValue)
        {
            short[] ReturnValue = new short[Value.Length];
            short tValue;

            for (int i = 0; i < Value.Length; i++)
            {
                try
                {
                    tValue = System.Convert.ToInt16(Value[i]);

                    if (tValue < MinValue || tValue > MaxValue)
                    {
                        ReturnValue[i] = DefaultValue;
                    }
                    else
                    {
                        ReturnValue[i] = tValue;
                    }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue;
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Element-wise Int16 conversion with per-index fallback from DefaultValue[i].
        /// </summary>
        public static short[] ToInt16(object[] Value, short MinValue, short MaxValue, short[] DefaultValue)
        {
            short[] ReturnValue = new short[Value.Length];
            short tValue;

            for (int i = 0; i < Value.Length; i++)
            {
                try
                {
                    tValue = System.Convert.ToInt16(Value[i]);

                    if (tValue < MinValue || tValue > MaxValue)
                    {
                        ReturnValue[i] = DefaultValue[i];
                    }
                    else
                    {
                        ReturnValue[i] = tValue;
                    }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue[i];
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Int32 variant. 40000 fits and is then bound-tested. "3000000000" overflows Int32 inside
        /// System.Convert.ToInt32 and is replaced by DefaultValue, just like an out-of-range
        /// result.
        /// </summary>
        public static int ToInt32(object Value, int MinValue, int MaxValue, int DefaultValue)
        {
            try
            {
                int ReturnValue = System.Convert.ToInt32(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    return DefaultValue;
                }

                return ReturnValue;
            }
            catch
            {
                return DefaultValue;
            }
        }

        /// <summary>
        /// Same Int32 rules, with IsError reporting whether DefaultValue was used.
        /// </summary>
        public static int ToInt32(object Value, int MinValue, int MaxValue, int DefaultValue, out bool IsError)
        {
            try
            {
                int ReturnValue = System.Convert.ToInt32(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    IsError = true;
                    return DefaultValue;
                }
                IsError = false;
                return ReturnValue;
            }
            catch
            {
                IsError = true;
                return DefaultValue;
            }
        }

        /// <summary>
        /// Shared-default element-wise Int32 conversion without an error flag.
        /// </summary>
        public static int[] ToInt32(object[] Value, int MinValue, int MaxValue, int DefaultValue)
        {
            int[] ReturnValue = new int[Value.Length];
            int tValue;

            for (int i = 0; i < Value.Length; i++)
            {
                try
                {
                    tValue = System.Convert.ToInt32(Value[i]);

                    if (tValue < MinValue || tValue > MaxValue)
                    {
                        ReturnValue[i] = DefaultValue;
                    }
                    else
                    {
                        ReturnValue[i] = tValue;
                    }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue;
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// IsError starts false and is only ever set to true, so it ends true if any element
        /// failed, while the loop still converts the rest. For example, {"1", "x", "3"} with
        /// default 0 returns {1, 0, 3} with IsError true. An empty Value returns an empty array
        /// with IsError false.
        /// </summary>
        public static int[] ToInt32(object[] Value, int MinValue, int MaxValue, int DefaultValue,out Boolean IsError)
        {
            IsError = false;
            int[] ReturnValue = new int[Value.Length];
            int tValue;

            for (int i = 0; i < Value.Length; i++)
            {
                try
                {
                    tValue = System.Convert.ToInt32(Value[i]);

                    if (tValue < MinValue || tValue > MaxValue)
                    {
                        IsError = true;
                        ReturnValue[i] = DefaultValue;
                    }
                    else
                    {
                        ReturnValue[i] = tValue;
                    }
                }
                catch
                {
                    IsError = true;
                    ReturnValue[i] = DefaultValue;
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Uses the same sticky IsError as above, with element i falling back to DefaultValue[i]. A
        /// DefaultValue shorter than Value throws out of the method instead of setting the flag.
        /// </summary>
        public static int[] ToInt32(object[] Value, int MinValue, int MaxValue, int[] DefaultValue, out Boolean IsError)
        {
            IsError = false;
            int[] ReturnValue = new int[Value.Length];
            int tValue;

            for (int i = 0; i < Value.Length; i++)
            {
                try
                {
                    tValue = System.Convert.ToInt32(Value[i]);

                    if (tValue < MinValue || tValue > MaxValue)
                    {
                        IsError = true;
                        ReturnValue[i] = DefaultValue[i];
                    }
                    else
                    {
                        ReturnValue[i] = tValue;
                    }
                }
                catch
                {
                    IsError = true;
                    ReturnValue[i] = DefaultValue[i];
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Int64 variant of the bounded conversion; overflow or a non-numeric string gives
        /// DefaultValue.
        /// </summary>
        public static Int64 ToInt64(object Value, Int64 MinValue, Int64 MaxValue, Int64 DefaultValue)
        {
            try
            {
                Int64 ReturnValue = System.Convert.ToInt64(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    return DefaultValue;
                }

                return ReturnValue;
            }
            catch
            {
                return DefaultValue;
            }
        }

        /// <summary>
        /// Same Int64 rules, with IsError true whenever DefaultValue is returned.
        /// </summary>
        public static Int64 ToInt64(object Value, Int64 MinValue, Int64 MaxValue, Int64 DefaultValue,out bool IsError)
        {
            try
            {
                Int64 ReturnValue = System.Convert.ToInt64(Value);

                if (ReturnValue < MinValue || ReturnValue > MaxValue)
                {
                    IsError = true;
                    return DefaultValue;
                }
                IsError = false;
                return ReturnValue;
            }
            catch
            {
                IsError = true;
                return DefaultValue;
            }
        }

        /// <summary>
        /// Shared-default element-wise Int64 conversion.
        /// </summary>
        public static Int64[] ToInt64(object[] Value, Int64 MinValue, Int64 MaxValue, Int64 DefaultValue)
        {
            Int64[] ReturnValue = new Int64[Value.Length];
            Int64 tValue;

            for (int i = 0; i < Value.Length; i++)
            {
                try
                {
                    tValue = System.Convert.ToInt64(Value[i]);

                    if (tValue < MinValue || tValue > MaxValue)
                    {
                        ReturnValue[i] = DefaultValue;
                    }
                    else
                    {
                        ReturnValue[i] = tValue;
                    }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue;
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Element-wise Int64 conversion with per-index fallback from DefaultValue[i].
        /// </summary>
        public static Int64[] ToInt64(object[] Value, Int64 MinValue, Int64 MaxValue, Int64[] DefaultValue)
        {
            Int64[] ReturnValue = new Int64[Value.Length];
            Int64 tValue;

            for (int i = 0; i < Value.Length; i++)
            {
                try
                {
                    tValue = System.Convert.ToInt64(Value[i]);

                    if (tValue < MinValue || tValue > MaxValue)
                    {
                        ReturnValue[i] = DefaultValue[i];
                    }
                    else
                    {
                        ReturnValue[i] = tValue;
                    }
                }
                catch
                {
                    ReturnValue[i] = DefaultValue[i];
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// String.Split keeps empty pieces. So "a,,b" gives three items including an empty string,
        /// a trailing separator adds a final empty item, and an empty InputString gives one empty
        /// item. The pieces are copied one by one into a non-generic ArrayList.
        /// </summary>
        public static ArrayList StringToArrayList(string InputString, char SplitChar)
        {
            ArrayList listArr = new ArrayList();
            string[] listSplit = InputString.Split(SplitChar);
            foreach (string listProp in listSplit)
            {
                listArr.Add(listProp);
            }
            return listArr;
        }

        /// <summary>
        /// Removes one trailing separator before splitting, so "a,b," gives {"a", "b"}, but "a,b,,"
        /// still ends with an empty item. The Length check keeps an empty input from indexing
        /// position -1; that input splits to a single empty string. The result is the string[] from
        /// Split, typed as Array.
        /// </summary>
        public static Array StringToArray(string InputString, char SplitChar)
        {
            if (InputString.Length > 0 && InputString[InputString.Length - 1] == SplitChar)
                InputString = InputString.Remove(InputString.Length - 1, 1);
            return InputString.Split(SplitChar);
        }

        /// <summary>
        /// Joins elements from StartElement up to but not including EndElement, clamping EndElement
        /// to Count. StartElement is used unchecked, so a negative value makes the ArrayList
        /// indexer throw. Elements whose exact type is string are wrapped in single quotes and
        /// others use ToString, so {"a", 5, "b"} with ',' gives "'a',5,'b'". A null element throws
        /// at GetType.
        /// </summary>
        public static string ArrayListToListString(ArrayList InputArrayList, int StartElement, int EndElement, char SplitChar)
        {
            StringBuilder output = new StringBuilder();

            if (EndElement > InputArrayList.Count)
                EndElement = InputArrayList.Count;
            for (int i = StartElement; i < EndElement; i++)
            {
                if (InputArrayList[i].GetType().FullName == "System.String")
                {
                    output.Append('\'');
                    output.Append(InputArrayList[i].ToString());
                    output.Append("'");
                }
                else
                    output.Append(InputArrayList[i].ToString());
                output.Append(SplitChar);
            }
            string Result = output.ToString();
            output = null;
            // Each item is followed by SplitChar, so whenever anything was appended the last
            // character is a surplus separator. Removing it turns "'a',5," into "'a',5". The empty
            // check covers an empty range, where Remove at index -1 would throw.
            if (Result != string.Empty)
                Result = Result.Remove(Result.Length - 1, 1);
            return Result;
        }

        /// <summary>
        /// Joins every element with the same quoting rule as the ranged overload; an empty list
        /// returns an empty string.
        /// </summary>
        public static string ArrayListToListString(ArrayList InputArrayList, char SplitChar)
        {
            StringBuilder output = new StringBuilder();

            foreach (object list in InputArrayList)
            {
                if (list.GetType().FullName == "System.String")
                {
                    output.Append('\'');
                    output.Append(list.ToString());
                    output.Append("'");
                }
                else
                    output.Append(list.ToString());
                output.Append(SplitChar);
            }
            string Result = output.ToString();
            output = null;
            if (Result != string.Empty)
                Result = Result.Remove(Result.Length - 1, 1);
            return Result;
        }

        /// <summary>
        /// Array counterpart of the joiner. foreach walks every element in storage order, across
        /// all dimensions for a multidimensional array.
        /// </summary>
        public static string ArrayToListString(Array InputArray,  char SplitChar)
        {
            StringBuilder output = new StringBuilder();

            foreach (object list in InputArray)
            {
                if (list.GetType().FullName == "System.String")
                {
                    output.Append('\'');
                    output.Append(list.ToString());
                    output.Append("'");
                }
                else
                    output.Append(list.ToString());
                output.Append(SplitChar);
            }
            string Result = output.ToString();
            output = null;
            if (Result != string.Empty)
                Result = Result.Remove(Result.Length - 1, 1);
            return Result;
        }

        /// <summary>
        /// Reads the column named RowName from each DataRow behind the view, in the view's current
        /// sort and filter order. A DBNull cell is not a string, so it is appended unquoted as its
        /// empty ToString text; values "x", DBNull and 3 give "'x',,3". An unknown column name
        /// makes the row indexer throw.
        /// </summary>
        public static string DataViewToListString(DataView InputDataView, string RowName, char SplitChar)
        {
            StringBuilder output = new StringBuilder();

            for (int i = 0; i < InputDataView.Count; i++)
            {
                if (InputDataView[i].Row[RowName].GetType().FullName == "System.String")
                {
                    output.Append('\'');
                    output.Append(InputDataView[i].Row[RowName].ToString());
                    output.Append("'");
                }
                else
                    output.Append(InputDataView[i].Row[RowName].ToString());
                output.Append(SplitChar);
            }
            string Result = output.ToString();
            output = null;
            if (Result != string.Empty)
                Result = Result.Remove(Result.Length - 1, 1);
            return Result;
        }
    }

}
