using System;
using System.Linq;
using System.Text;
using Xunit;

namespace Braletro.Tests
{
	[Collection("site")]
	public class CaptchaTests
	{
		// The noise is random on each draw, so the images differ; the width (12.5 px a character)
		// shows whether ?OnlyShow=1 redrew the 7-character code kept in session or made a new 5-character one.
		static int GifWidth(byte[] gif) { Assert.StartsWith("GIF8", Encoding.ASCII.GetString(gif, 0, 4)); return BitConverter.ToUInt16(gif, 6); }

		[Fact]
		public void CodeStaysInSession()
		{
			var b = new Browser();
			var res = b.Send("/GetValidateCode.aspx?Bit=7");
			Assert.Equal("image/gif", res.Content.Headers.ContentType.MediaType.ToLower());
			Assert.Equal(88, GifWidth(res.Content.ReadAsByteArrayAsync().Result));
			Assert.Contains(b.Cookies.GetCookies(b.LastUrl).Cast<System.Net.Cookie>(), c => c.Name == "ASP.NET_SessionId");
			Assert.Equal(88, GifWidth(b.Bytes("/GetValidateCode.aspx?OnlyShow=1")));
			Assert.Equal(63, GifWidth(new Browser().Bytes("/GetValidateCode.aspx?OnlyShow=1")));
		}
	}
}
