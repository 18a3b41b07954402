/*
 * Streams a file to an HTTP client with byte-range support and a throttled send rate. The two
 * shorter overloads forward to the full one; the first takes request and response from the current
 * HttpContext. The full overload opens the file for shared reading and resolves any Range header
 * into start and end offsets. It then writes status and headers and sends the span in 10 KB pages,
 * sleeping after each page and stopping early if the client disconnects. It returns false when a
 * step inside its try blocks throws, and true otherwise, including for an unsatisfiable range.
 */
using System;
using System.Text;
using System.Web;

namespace Caltenix.Web
{
    /// <remarks>
    /// Explain:
    ///    Web全局相关
    /// </remarks>
    public class Response
    {
        public static bool ResponseFile(string FileName, string FileFullPath, Int64 DownloadSpeed, bool IsDownload)
        {
            // HttpContext.Current is read before any try block, so calling this outside a request
            // throws instead of returning false.
            return ResponseFile(System.Web.HttpContext.Current.Request, System.Web.HttpContext.Current.Response, FileName, FileFullPath, DownloadSpeed, IsDownload, false);
        }

        public static bool ResponseFile(HttpRequest Context_Request, HttpResponse Context_Response, string FileName, string FileFullPath, Int64 DownloadSpeed, bool IsDownload)
        {
            return ResponseFile(Context_Request, Context_Response, FileName, FileFullPath, DownloadSpeed, IsDownload, false);
        }

        public static bool ResponseFile(HttpRequest Context_Request, HttpResponse Context_Response, string FileName, string FileFullPath, Int64 DownloadSpeed, bool IsDownload, bool DontClearResponse)
        {

            // DownloadSpeed arrives in KB per second and must be positive: zero makes the sleep
            // computation divide by zero, which the inner catch turns into a false return.
            DownloadSpeed *= 1024;

            try
            {
                System.IO.FileStream FileStream = new System.IO.FileStream(FileFullPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                // The encoding from this call is used only to URL-encode the download file name.
                System.Text.Encoding FileEncoding = Text.Encoding.Main.GetEncoding(FileStream, Encoding.UTF8);
                System.IO.BinaryReader Reader = new System.IO.BinaryReader(FileStream);

                try
                {
                    long Size = FileStream.Length;
                    long PtrCount = 0;
                    long PtrEnd = Size - 1;
                    string[] RangePtr;

                    if (!DontClearResponse)
                    {
                        // Clear discards any output and headers already queued on the response,
                        // unless the caller asks to keep them.
                        Context_Response.Clear();
                    }
                    Context_Response.AddHeader("Accept-Ranges", "bytes");
                    Context_Response.Buffer = false;

                    int fPageSize = 1024 * 10;       //一次向客户端发送10K

                    // This is integer division with a long divisor. At DownloadSpeed 100, 1000 *
                    // 10240 / 102400 = 100, plus 1 gives 101 ms per 10 KB page, just under the
                    // requested rate.
                    int fSleepTime = (int)Math.Floor((double)(1000 * fPageSize / DownloadSpeed)) + 1;

                    if (Context_Request.Headers["Range"] != null)
                    {
                        // Splitting on '=' and '-' reads "bytes=500-999" as start 500 and end 999,
                        // capped at Size - 1. "bytes=500-" runs from 500 to the last byte. The
                        // suffix form "bytes=-200" means the last 200 bytes, which for a 1000-byte
                        // file is 800 to 999. A header this split cannot read, such as one listing
                        // several ranges, makes a conversion throw and the method return false.
                        RangePtr = Context_Request.Headers["Range"].Split(new char[] { '=', '-' });
                        if (RangePtr[1].Trim() == "")
                        {
                            PtrCount = Math.Max(0, Size - Convert.ToInt64(RangePtr[2]));
                        }
                        else
                        {
                            PtrCount = Convert.ToInt64(RangePtr[1]);
                            if (RangePtr.Length > 2 && RangePtr[2].Trim() != "")
                            {
                                PtrEnd = Math.Min(Convert.ToInt64(RangePtr[2]), Size - 1);
                            }
                        }
                        // An unsatisfiable range gets status 416 with the total size and no body;
                        // the finally block still closes the file.
                        if (PtrCount >= Size || PtrEnd < PtrCount)
                        {
                            Context_Response.StatusCode = 416;
                            Context_Response.AddHeader("Content-Range", "bytes */" + Size.ToString());
                            return true;
                        }
                        Context_Response.StatusCode = 206;
                        Context_Response.AddHeader("Content-Range", String.Format(" bytes {0}-{1}/{2}", PtrCount, PtrEnd, Size));
                    }
                    // Without a Range header this is the whole file size, since PtrCount is 0 and
                    // PtrEnd is Size - 1.
                    Context_Response.AddHeader("Content-Length", (PtrEnd - PtrCount + 1).ToString());

                    Context_Response.AddHeader("Connection", "Keep-Alive");

                    if (IsDownload)
                    {
                        Context_Response.ContentType = "application/octet-stream";
                        Context_Response.AddHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(FileName, FileEncoding));
                    }

                    // Seeking from the beginning starts the read at PtrCount, whatever position
                    // the encoding call left the stream at.
                    Reader.BaseStream.Seek(PtrCount, System.IO.SeekOrigin.Begin);

                    long Remaining = PtrEnd - PtrCount + 1;
                    // The page count is Remaining / 10240 + 1. 25000 bytes gives 3 pages of 10240,
                    // 10240 and 4520. An exact multiple such as 20480 gives a last read of 0
                    // bytes, which is still followed by a sleep.
                    int FilePageCount = (int)Math.Floor((double)(Remaining / fPageSize)) + 1;

                    for (int i = 0; i < FilePageCount; i++)
                    {
                        if (Context_Response.IsClientConnected)
                        {
                            Context_Response.BinaryWrite(Reader.ReadBytes((int)Math.Min(fPageSize, Remaining - (long)i * fPageSize)));
                            System.Threading.Thread.Sleep(fSleepTime);
                        }
                        else
                        {
                            // Setting i to the page count ends the loop; a disconnect still leads
                            // to a true return.
                            i = FilePageCount;
                        }
                    }

                }
                catch
                {
                    return false;
                }
                finally
                {
                    Reader.Close();
                    FileStream.Close();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
