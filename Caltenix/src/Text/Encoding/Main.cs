/*
 * Turns byte buffers into text with NUL padding cut off, and detects a file's text encoding from
 * its byte-order mark, falling back to a default when no mark is found.
 */
using System;
using System.Web;
using System.IO;
using System.Text;

namespace Caltenix.Text.Encoding
{
    public class Main
    {
        /// <summary>
        /// 数组转换为字符串，完成编码工作并清除结尾标志位0
        /// </summary>
        public static string ByteToString(byte[] SourceByte, System.Text.Encoding Encoding)
        {
            // The whole array is decoded first and the string is then cut at the first NUL
            // character, so the bytes A, B, 0, 0 give "AB", and anything after the first NUL is
            // dropped even if it is not padding.
            string ReturnValue = Encoding.GetString(SourceByte);
            
           //将结尾的终止符去掉。
           ReturnValue = ReturnValue.Substring(0, ReturnValue.IndexOf('\0') >= 0 ? ReturnValue.IndexOf('\0') : ReturnValue.Length);
           return ReturnValue;
        }
        /// <summary>
        /// 检查指定流的编码方案
        /// </summary>
        public static System.Text.Encoding GetEncoding(FileStream stream)
        {
            // Falls back to the system default code page when no mark is found.
            return GetEncoding(stream, System.Text.Encoding.Default);
        }
        /// <summary>
        /// 检查指定流的编码方案
        /// </summary>
        public static System.Text.Encoding GetEncoding(FileStream stream, System.Text.Encoding defaultEncoding)
        {
            // A null stream or a file shorter than two bytes returns the default without moving
            // the stream.
            System.Text.Encoding targetEncoding = defaultEncoding;
            if (stream != null && stream.Length >= 2)
            {
                
                //保存文件流的前4个字节
                byte byte1 = 0;
                byte byte2 = 0;
                byte byte3 = 0;
                byte byte4 = 0;
                //保存当前Seek位置
                long origPos = stream.Seek(0, SeekOrigin.Current);
                // The current position is saved here and restored at the end, so a caller can
                // probe an open stream and keep reading where it was; the stream must support
                // seeking.
                stream.Seek(0, SeekOrigin.Begin);

                int nByte = stream.ReadByte();
                byte1 = Convert.ToByte(nByte);
                byte2 = Convert.ToByte(stream.ReadByte());
                // In a file of only two or three bytes the missing bytes stay zero, which never
                // matches the UTF-8 mark.
                if (stream.Length >= 3)
                {
                    byte3 = Convert.ToByte(stream.ReadByte());
                }
                if (stream.Length >= 4)
                {
                    byte4 = Convert.ToByte(stream.ReadByte());
                }
                //根据文件流的前4个字节判断Encoding
                //Unicode {0xFF, 0xFE};
                //BE-Unicode {0xFE, 0xFF};
                //UTF8 = {0xEF, 0xBB, 0xBF};
                if (byte1 == 0xFE && byte2 == 0xFF)//UnicodeBe
                {
                    targetEncoding = System.Text.Encoding.BigEndianUnicode;
                }
                // FF FE counts as little-endian UTF-16 only when the third byte is not FF. The
                // three checks never match the same bytes, so at most one of them applies.
                if (byte1 == 0xFF && byte2 == 0xFE && byte3 != 0xFF)//Unicode
                {
                    targetEncoding = System.Text.Encoding.Unicode;
                }
                if (byte1 == 0xEF && byte2 == 0xBB && byte3 == 0xBF)//UTF8
                {
                    targetEncoding = System.Text.Encoding.UTF8;
                }
                //恢复Seek位置       
                stream.Seek(origPos, SeekOrigin.Begin);
            }
            return targetEncoding;
        }
    }
}
