namespace Braletro.WebSite.UserControl
{
    public partial class HtmlEditor
    {
        protected global::FredCK.FCKeditorV2.FCKeditor MyEditor;
    }
}
