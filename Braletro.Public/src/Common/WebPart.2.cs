/*
 * Builds a tree of ASP.NET controls from an XML layout string. The root element is parsed and then
 * walked recursively. Each table, div, tr and td element becomes the matching web control under
 * its parent. Each module element looks up a module record by its name attribute, loads the user
 * control at that record's path, and copies the element's attributes onto the control's properties
 * by reflection. Elements with any other name are skipped together with everything inside them.
 */
using System;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using Braletro.Common;
using Braletro.Common.DataAccess;
using Braletro.Common.Exception;
using Braletro.Common.Logging;
using Caltenix.DataType;
using Caltenix.OS;

namespace Braletro.Public.Common
{
    public class WebPart
    {
        //加载布局XML，生成架构
        public void LoadPageLayout(Page MyPage, Control parent, string LayoutData)
        {
            // An empty layout string leaves parent unchanged.
            if (LayoutData != string.Empty)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(LayoutData);
                XmlNode root = doc.DocumentElement;
                LoadPageLayout(MyPage, parent, root);
            }
        }

        /// <summary>
        /// Each container is added to parent before its child nodes are walked, so nested elements
        /// end up inside it. Text and comment nodes reach the default branch and add nothing.
        /// </summary>
        private void LoadPageLayout(Page MyPage, Control parent, XmlNode node)
        {
            switch (node.Name)
            {
                case "table":
                    Table myTable = new Table();
                    // Layout tables get no border, padding or spacing and take the full width of
                    // their container.
                    myTable.BorderWidth = Unit.Pixel(0);
                    myTable.CellPadding = 0;
                    myTable.CellSpacing = 0;
                    myTable.Width = Unit.Percentage(100);
                    parent.Controls.Add(myTable);
                    foreach (XmlNode xn in node.ChildNodes)
                    {
                        LoadPageLayout(MyPage, myTable, xn);
                    }
					break;
				case "div":
					Panel myDiv = new Panel();
					foreach(XmlAttribute attr in node.Attributes)
					{
						// Attributes are copied through unchanged, so <div class="x"> renders with
						// class="x".
						myDiv.Attributes.Add(attr.Name, attr.Value);
					}
					parent.Controls.Add(myDiv);
					foreach(XmlNode xn in node.ChildNodes)
					{
						LoadPageLayout(MyPage, myDiv, xn);
					}
					break;
                case "tr":
                    TableRow myRow = new TableRow();
                    parent.Controls.Add(myRow);
                    foreach (XmlNode xn in node.ChildNodes)
                    {
                        LoadPageLayout(MyPage, myRow, xn);
                    }
                    break;

                case "td":
                    TableCell myCell = new TableCell();
                    foreach (XmlAttribute attr in node.Attributes)
                    {
                        myCell.Attributes.Add(attr.Name, attr.Value);
                    }
                    // Every cell is aligned to the top in addition to its copied attributes.
                    myCell.Attributes.Add("valign", "top");
                    parent.Controls.Add(myCell);
                    foreach (XmlNode xn in node.ChildNodes)
                    {
                        LoadPageLayout(MyPage, myCell, xn);
                    }
                    break;
                case "module":
                    BusinessRules.WebPart.Module wr = new Public.BusinessRules.WebPart.Module();
                    // The name attribute selects the module record; the module's other attributes
                    // are applied later by SetModuleProperties.
                    Entity.wpModule my = wr.LoadData(node.Attributes["name"].Value);	//获取这个控件的信息
                    if (my != null)
                    {
                        // The stored path is prefixed with "~" so that it resolves from the
                        // application root. For example, "/Modules/A.ascx" becomes
                        // "~/Modules/A.ascx". Properties are set before the control joins the
                        // tree.
                        Control myControl = MyPage.LoadControl("~" + my.ControlPath);	//加载控件
                        SetModuleProperties(myControl,node);
                        parent.Controls.Add(myControl);

                    }
                    else
                    {
                        // When no module record is found, a literal error text takes the slot, so
                        // the rest of the layout still renders.
                        LiteralControl myControl = new LiteralControl();
                        string text = "加载MODULE错误";
                        myControl.Text = text;
                        parent.Controls.Add(myControl);
                    }
                    break;
                default:
                    break;
            }
        }


        private void SetModuleProperties(Control ModuleControl, XmlNode node)
        {
            //反射方式设置模块属性
            System.Reflection.PropertyInfo pro;
            //参数设置
            foreach (XmlAttribute attr in node.Attributes)
            {
                // A property is matched by the exact attribute name, and attributes with no
                // matching public property are ignored.
                pro = ModuleControl.GetType().GetProperty(attr.Name);
                if (pro != null)
                {
                    // Boolean, Int16, Int32 and Int64 values are parsed from the attribute text.
                    // Strings are assigned as they are.
                    switch (pro.PropertyType.ToString())
                    {
                        case "System.Boolean":
                            pro.SetValue(ModuleControl, Boolean.Parse(attr.Value), null);
                            break;
                        case "System.Int16":
                            pro.SetValue(ModuleControl, Int16.Parse(attr.Value), null);
                            break;
                        case "System.Int32":
                            pro.SetValue(ModuleControl, Int32.Parse(attr.Value), null);
                            break;
                        case "System.Int64":
                            pro.SetValue(ModuleControl, Int64.Parse(attr.Value), null);
                            break;
                        case "System.String":
                            pro.SetValue(ModuleControl, attr.Value, null);
                            break;
                        default:
                            if (!pro.PropertyType.IsEnum)
                            {
                                pro.SetValue(ModuleControl, attr.Value, null);
                            }
                            break;
                    }
                    // Enum properties skip the default branch above and are parsed here from a
                    // member name or a number. For example, "Left" sets an enum property to its
                    // Left member.
                    if (pro.PropertyType.IsEnum)
                    {
                        pro.SetValue(ModuleControl, Enum.Parse(pro.PropertyType, attr.Value), null);
                    }

                }
            }
        }


    }
}
