/*
 * Turns an XML layout string into a tree of Web Forms controls under a given parent. The public
 * LoadPageLayout parses the string and hands the root element to a private recursive overload.
 * That overload maps table, div, tr and td elements to Table, Panel, TableRow and TableCell
 * controls and recurses into each element's children. A module element is looked up by name
 * through the Module business rule, and its user control is loaded from the stored control path.
 * SetModuleProperties then copies the element's attributes onto that control's properties by
 * reflection, before the control is added to the tree.
 */
namespace Braletro.Public.Common
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    using System.Xml;

    using Braletro.Common.DataAccess;

    using Braletro.Public.BusinessRules.WebPart;
    using Braletro.Public.Entity;

    public class WebPart
    {
        public void LoadPageLayout(System.Web.UI.Page MyPage, System.Web.UI.Control parent, string LayoutData)
        {
            // An empty layout adds nothing to the parent; any other text must be well-formed XML
            // or LoadXml throws.
            if (LayoutData != string.Empty)
            {
                XmlDocument XmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the layout are not
                // fetched.
                XmlDoc.XmlResolver = null;
                XmlDoc.LoadXml(LayoutData);
                // The root element itself goes through the switch, so it must be one of the
                // handled names for anything to render.
                XmlNode PageLayoutXmlNode = XmlDoc.DocumentElement;
                LoadPageLayout(MyPage, parent, PageLayoutXmlNode);
            }
        }

        private void LoadPageLayout(System.Web.UI.Page MyPage, System.Web.UI.Control parent, XmlNode node)
        {
            // Names not listed here, including text and comment nodes, fall through and add
            // nothing, so plain text in the layout never reaches the page.
            switch (node.Name)
            {
                case "table":
                    // 初始化表格
                    Table table = new Table();
                    // Attributes on a table element are ignored; every table is borderless,
                    // unpadded and full width.
                    table.BorderWidth = Unit.Pixel(0);
                    table.CellPadding = 0;
                    table.CellSpacing = 0;
                    table.Width = Unit.Percentage(100);
                    // Each control is attached to its parent before its children are built, so the
                    // recursion always places children inside it.
                    parent.Controls.Add(table);

                    foreach (XmlNode child in node.ChildNodes)
                    {
                        LoadPageLayout(MyPage, table, child);
                    }
                    break;
                case "div":
                    Panel panel = new Panel();
                    foreach (XmlAttribute attr in node.Attributes)
                    {
                        panel.Attributes.Add(attr.Name, attr.Value);
                    }
                    parent.Controls.Add(panel);

                    foreach (XmlNode child in node.ChildNodes)
                    {
                        LoadPageLayout(MyPage, panel, child);
                    }
                    break;
                case "tr":
                    TableRow row = new TableRow();
                    parent.Controls.Add(row);

                    foreach (XmlNode child in node.ChildNodes)
                    {
                        LoadPageLayout(MyPage, row, child);
                    }
                    break;
                case "td":
                    TableCell cell = new TableCell();
                    foreach (XmlAttribute attr in node.Attributes)
                    {
                        cell.Attributes.Add(attr.Name, attr.Value);
                    }
                    // Added after the copied attributes so that every cell aligns its content to
                    // the top.
                    cell.Attributes.Add("valign", "top");
                    parent.Controls.Add(cell);
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        LoadPageLayout(MyPage, cell, child);
                    }
                    break;
                case "module":
                    Braletro.Public.BusinessRules.WebPart.Module BLL_wpModule = new Braletro.Public.BusinessRules.WebPart.Module();
                    // The name attribute is required here; its value is the key passed to
                    // Module.LoadData.
                    wpModule Module = BLL_wpModule.LoadData(node.Attributes["name"].Value);
                    if (Module != null)
                    {
                        // The stored path is appended to the tilde, so it must begin with a slash
                        // to form an application-relative path such as ~/x.ascx.
                        System.Web.UI.Control ModuleControl = MyPage.LoadControl("~" + Module.ControlPath);
                        // Properties are set from the XML before the control joins the tree.
                        SetModuleProperties(ModuleControl, node);
                        parent.Controls.Add(ModuleControl);
                    }
                    else
                    {
                        // When no module matches the name, a fixed error text saying the module
                        // failed to load is shown in its place instead of throwing.
                        LiteralControl lit = new LiteralControl();
                        lit.Text = "加载MODULE错误";
                        parent.Controls.Add(lit);
                    }
                    break;
            }
        }

        private void SetModuleProperties(System.Web.UI.Control ModuleControl, XmlNode node)
        {
            System.Reflection.PropertyInfo Property;
            foreach (XmlAttribute attr in node.Attributes)
            {
                // Every attribute is tried, including name; GetProperty matches the exact public
                // property name, and attributes with no matching property are skipped.
                Property = ModuleControl.GetType().GetProperty(attr.Name);
                if (Property != null)
                {
                    // The full type name picks the parser; a bad value such as "yes" for a Boolean
                    // makes bool.Parse throw, which stops the whole layout build.
                    switch (Property.PropertyType.ToString())
                    {
                        case "System.Boolean":
                            Property.SetValue(ModuleControl, bool.Parse(attr.Value), null);
                            break;
                        case "System.Int16":
                            Property.SetValue(ModuleControl, Int16.Parse(attr.Value), null);
                            break;
                        case "System.Int32":
                            Property.SetValue(ModuleControl, Int32.Parse(attr.Value), null);
                            break;
                        case "System.Int64":
                            Property.SetValue(ModuleControl, Int64.Parse(attr.Value), null);
                            break;
                        case "System.String":
                            Property.SetValue(ModuleControl, attr.Value, null);
                            break;
                        default:
                            // Other non-enum types receive the raw string, so SetValue throws
                            // unless the property accepts a string.
                            if (!Property.PropertyType.IsEnum)
                                Property.SetValue(ModuleControl, attr.Value, null);
                            break;
                    }
                    // Enums are handled after the switch; Enum.Parse accepts either a member name
                    // or its number, so "2" works as well as a name.
                    if (Property.PropertyType.IsEnum)
                    {
                        Property.SetValue(ModuleControl, Enum.Parse(Property.PropertyType, attr.Value), null);
                    }
                }
            }
        }
    }
}
