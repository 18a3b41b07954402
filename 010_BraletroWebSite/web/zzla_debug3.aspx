<%@ Page Language="C#" %>
<script runat="server">
void Page_Load(object s, EventArgs e) {
 Response.ContentType = "text/plain";
 var da = new Braletro.Common.DataAccess.DataAccess(); Context.Items["Braletro_DataSession"] = da.DataSession; da.DataSession.Open();
 try {
  string dir = Braletro.Common.AppSetting.UploadPath + "\\2\\Album\\8";
  Response.Write("dir=" + dir + "\n");
  Response.Write("exists=" + Caltenix.IO.Directory.Exists(dir, true) + "\n");
  string f = System.IO.Path.Combine(dir, "zz.jpg");
  Response.Write("f=" + f + "\n");
  System.IO.File.Copy("/tmp/la/red.jpg", f, true);
  string small = f.Substring(0, f.LastIndexOf(".")) + "Small" + f.Substring(f.LastIndexOf("."));
  Caltenix.Drawing.Image.MakeThumbnail(f, small, 100);
  Response.Write("thumb ok\n");
  string abs = f.Replace(Braletro.Common.AppSetting.UploadPath, "").Replace("\\", "/");
  Response.Write("abs=" + abs + "\n");
  int id = new Braletro.Album.BusinessRules.Photo().Add(2, 8, 1, 1, "zz.jpg", string.Empty, "t", string.Empty, "zz.jpg", abs, 1, (short)2);
  Response.Write("id=" + id);
 }
 catch (Exception ex) { Response.Write(ex.ToString()); }
 Response.End();
}
</script>
