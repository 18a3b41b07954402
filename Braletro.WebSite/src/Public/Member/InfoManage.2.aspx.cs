/*
 * Edits a member's profile: the signed-in member's own, or another member's chosen by the MemberID
 * parameter. Page_Load reads that ID on every request. On the first request it checks permission,
 * loads the member and fills every input, including a birthday picked from three lists. It
 * prepares the upload folder and progress bar on every request. btUploadFace_Click saves an
 * uploaded face image named after the signed-in member's ID and puts its URL into the face box.
 * btMemberSave_Click verifies a password and permission before handing all fields to the member
 * business rules.
 */
using System;
using Caltenix.DataType;
using Caltenix.Web;
using Braletro.Common;
using Braletro.Common.Entity;
using Braletro.Common.Web;
using System.IO;
using Bestcomy.Web.Controls.Upload;

namespace Braletro.WebSite.Public.Member
{
    /// <summary>
    /// InfoManage 的摘要说明。
    /// </summary>
    public class InfoManage : Braletro.Public.Web.PageBase.Public
    {
        protected System.Web.UI.HtmlControls.HtmlForm InfoEdit_MainForm;
        protected System.Web.UI.HtmlControls.HtmlInputText tbLoginName;
        protected System.Web.UI.HtmlControls.HtmlInputText tbDisplayName;
        protected System.Web.UI.WebControls.TextBox OldPassword;
        protected System.Web.UI.HtmlControls.HtmlInputText tbEmail;
        protected System.Web.UI.WebControls.TextBox tbQuestion;
        protected System.Web.UI.WebControls.TextBox tbAnswer;
        protected System.Web.UI.WebControls.TextBox tbPassword;
        protected System.Web.UI.WebControls.TextBox tbPasswordEnter;
        protected System.Web.UI.WebControls.RadioButtonList rblSex;
        protected System.Web.UI.WebControls.RadioButtonList rblWedlock;
        protected System.Web.UI.WebControls.TextBox tbWork;
        protected System.Web.UI.WebControls.TextBox tbAddress;
        protected System.Web.UI.WebControls.TextBox tbRealName;
        protected System.Web.UI.WebControls.TextBox tbPhone;
        protected System.Web.UI.WebControls.TextBox tbMobile;
        protected System.Web.UI.WebControls.TextBox tbMSN;
        protected System.Web.UI.WebControls.TextBox tbQQ;
        protected System.Web.UI.WebControls.DropDownList ddlFace;
        protected System.Web.UI.WebControls.TextBox tbFace;
        protected System.Web.UI.WebControls.Button btUploadFace;
        protected System.Web.UI.WebControls.TextBox tbFaceWidth;
        protected System.Web.UI.WebControls.TextBox tbFaceHeight;
        protected System.Web.UI.WebControls.TextBox tbPhoto;
        protected System.Web.UI.WebControls.TextBox tbSignature;
        protected System.Web.UI.WebControls.TextBox tbMyLike;
        protected System.Web.UI.WebControls.TextBox tbIntro;
        protected System.Web.UI.WebControls.DropDownList ddlBirthday_Year;
        protected System.Web.UI.WebControls.DropDownList ddlBirthday_Month;
        protected System.Web.UI.WebControls.DropDownList ddlBirthday_Day;
        protected System.Web.UI.WebControls.Button btMemberSave;
        /// <summary>
        /// Read from the request on every request, postbacks included, because private fields do
        /// not survive between requests and the save handler needs it.
        /// </summary>
        private int EditMemberID;
        private Braletro.Public.BusinessRules.Member brMember = new Braletro.Public.BusinessRules.Member();
        protected Braletro.Public.Entity.pbMember EditMemberData;

        public InfoManage()
        {
            // Set in the constructor, so the base-class flag is in place before any page event
            // runs.
            MemberPage = true;
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            //初始化基本设置
            MyTitle = "会员资料编辑";
            EditMemberID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("MemberID", string.Empty), 1, int.MaxValue, 0);
            // Client-side preview of the face picked from the list, added on every request.
            ddlFace.Attributes.Add("onChange", "ChangeFacePreView('/Member/Images/Face/' + options[selectedIndex].value)");

            //权限检查
            if (!IsPostBack)
            {
                Braletro.Public.BusinessRules.MemberGroup brGroup = new Braletro.Public.BusinessRules.MemberGroup();
                bool[] PowerResult = brGroup.PowerCheck(Member.MemberGroupID, 3, 81);
                //如果是修改本人资料，须具备修改本人资料的权限；如果是修改其他人的资料，须具备其他人资料批量修改的权限
                if (EditMemberID == Member.ID)
                {
                    // Editing one's own profile passes with either flag. Editing anyone else's
                    // needs the second flag, and each error names the permission number checked.
                    if (!PowerResult[0] && !PowerResult[1])
                    {
                        Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(3));
                        return;
                    }
                }
                else
                {
                    if (!PowerResult[1])
                    {
                        Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(81));
                        return;
                    }
                }

                //读取需要编辑的会员资料
                EditMemberData = brMember.LoadData(EditMemberID);
                if (EditMemberData == null)
                {
                    Handler.Error(MyTitle, CurrentUrl, CurrentUrl, new Exception("会员不存在"));
                    return;
                }

                //控件参数初始化(密码，密码问题)
                if (!string.IsNullOrEmpty(EditMemberData.Question))
                {
                    tbQuestion.Text = EditMemberData.Question;
                    tbQuestion.Enabled = false;
                }
                if (!string.IsNullOrEmpty(EditMemberData.Answer))
                {
                    tbAnswer.Text = EditMemberData.Answer;
                    tbAnswer.Enabled = false;
                }
                rblSex.DataSource = Braletro.Public.Common.Dictionary.Sex.Get();
                rblSex.DataTextField = "Value";
                rblSex.DataValueField = "Key";
                rblSex.DataBind();
                // An item is selected only when the stored value matches a listed key; otherwise
                // nothing is preselected.
                if (rblSex.Items.FindByValue(EditMemberData.Sex.ToString()) != null)
                {
                    rblSex.Items.FindByValue(EditMemberData.Sex.ToString()).Selected = true;
                }

                rblWedlock.DataSource =Braletro.Public.Common.Dictionary.Wedlock.Get();
                rblWedlock.DataTextField = "Value";
                rblWedlock.DataValueField = "Key";
                rblWedlock.DataBind();
                if (rblWedlock.Items.FindByValue(EditMemberData.Wedlock.ToString()) != null)
                {
                    rblWedlock.Items.FindByValue(EditMemberData.Wedlock.ToString()).Selected = true;
                }

                tbWork.Text = EditMemberData.Work;
                tbAddress.Text = EditMemberData.Address;
                tbRealName.Text = EditMemberData.RealName;
                tbPhone.Text = EditMemberData.Phone;
                tbMobile.Text = EditMemberData.Mobile;
                tbMSN.Text = EditMemberData.MSN;
                tbQQ.Text = EditMemberData.QQ;
                tbFace.Text = EditMemberData.Face;
                tbPhoto.Text = EditMemberData.Photo;
                tbSignature.Text = EditMemberData.Signature;
                tbMyLike.Text = EditMemberData.MyLike;
                tbIntro.Text = EditMemberData.Intro;

                //显示从系统时间起向前120个年份
                System.DateTime sdt = System.DateTime.Now;
                // Runs 121 times, from the current year back 120 years, so a current year Y yields
                // Y down to Y-120. A stored birth year outside that range leaves the first item,
                // the current year, selected.
                for (int i = 0; i <= 120; i++)
                {
                    ddlBirthday_Year.Items.Add(sdt.Year.ToString());
                    sdt = sdt.AddYears(-1);
                }
                if (ddlBirthday_Year.Items.FindByValue(EditMemberData.Birthday.Year.ToString()) != null)
                {
                    ddlBirthday_Year.Items.FindByValue(EditMemberData.Birthday.Year.ToString()).Selected = true;
                }

                for (int i = 1; i <= 12; i++)
                {
                    ddlBirthday_Month.Items.Add(i.ToString());
                }
                if (ddlBirthday_Month.Items.FindByValue(EditMemberData.Birthday.Month.ToString()) != null)
                {
                    ddlBirthday_Month.Items.FindByValue(EditMemberData.Birthday.Month.ToString()).Selected = true;
                }

                // Days 1 to 31 are offered for every month, so a date a month lacks can be picked
                // and reaches the conversion on save.
                for (int i = 1; i <= 31; i++)
                {
                    ddlBirthday_Day.Items.Add(i.ToString());
                }
                if (ddlBirthday_Day.Items.FindByValue(EditMemberData.Birthday.Day.ToString()) != null)
                {
                    ddlBirthday_Day.Items.FindByValue(EditMemberData.Birthday.Day.ToString()).Selected = true;
                }

                //加载头像、联系方式
                ddlFace.DataSource = Braletro.Public.Common.Dictionary.Face.Get();
                // Shows each Key and submits each Value, which the onChange preview appends to the
                // face image folder. tbFace is filled from the stored Face, not from this list.
                ddlFace.DataTextField = "Key";
                ddlFace.DataValueField = "Value";
                ddlFace.DataBind();
                tbLoginName.Value = EditMemberData.LoginName;
                tbDisplayName.Value = EditMemberData.DisplayName;
                tbEmail.Value = EditMemberData.Email;
            }

            //上传设置
            string SavePath;
            // Runs on first load and postback alike: creates the upload folder if it is missing
            // and attaches a progress bar to the face upload button.
            SavePath = Braletro.Common.AppSetting.UploadPath;
            if (!Directory.Exists(SavePath)) Directory.CreateDirectory(SavePath);
            AspnetUpload AU = new AspnetUpload();
            AU.UploadFolder = SavePath;
            AU.RegisterModelessProgressBar(btUploadFace);
        }

        protected void btMemberSave_Click(object sender, System.EventArgs e)
        {
            //更新会员资料
            try
            {
                short Sex = Caltenix.DataType.Convert.ToInt16(rblSex.SelectedValue, 1, 3, -1);
                short Wedlock = Caltenix.DataType.Convert.ToInt16(rblWedlock.SelectedValue, 1, 5, -1);
                // Joins the three lists as year-month-day text, so a pick like Y-2-30 reaches the
                // date conversion unchanged.
                System.DateTime MyBirthday = Caltenix.DataType.Convert.ToDateTime(ddlBirthday_Year.SelectedValue + "-" + ddlBirthday_Month.SelectedValue + "-" + ddlBirthday_Day.SelectedValue, ConstValue.MixDateTime, System.DateTime.Now, ConstValue.MixDateTime);
                int FaceWidth;
                int FaceHeight;

                FaceWidth = Caltenix.DataType.Convert.ToInt32(tbFaceWidth.Text, -1, 120, -1);
                FaceHeight = Caltenix.DataType.Convert.ToInt32(tbFaceHeight.Text, -1, 120, -1);

                //权限检查
                Braletro.Public.BusinessRules.MemberGroup brgroup = new Braletro.Public.BusinessRules.MemberGroup();
                // Save checks its own pair of permission numbers, separate from the pair checked
                // when the page was first shown.
                bool[] PowerResult = brgroup.PowerCheck(Member.MemberGroupID, 3, 4);
                //如果是修改本人资料，须具备会员设置管理的权限；如果是修改其他人的资料，须具备会员设置批量管理的权限
                try
                {
                    //检查数据是否存在并且密码验证是否通过
                    brMember.Check(EditMemberID, OldPassword.Text, string.Empty);
                    if (!PowerResult[0] && !PowerResult[1])
                    {
                        Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(3));
                        return;
                    }
                }
                catch
                {
                    try { brMember.Check(Member.ID, OldPassword.Text, string.Empty); }
                    catch (Exception ex)
                    {
                        Handler.Error(MyTitle, CurrentUrl, RedirectUrl, ex);
                        return;
                    }
                    if (!PowerResult[1])
                    {
                        Handler.Error(MyTitle, CurrentUrl, RedirectUrl, new Braletro.Common.Exception.PowerCheck(4));
                        return;
                    }
                }

                // The new password is only compared with its confirmation when one was typed; an
                // empty box is passed on as is.
                if (!string.IsNullOrEmpty(tbPassword.Text) && tbPassword.Text != tbPasswordEnter.Text)
                {
                    Handler.Error("修改会员设置", CurrentUrl, CurrentUrl, new Exception("两次密码输入不一致!"));
                    return;
                }

                //更新资料
                brMember.UpdateInfo(EditMemberID, tbPassword.Text, tbQuestion.Text, tbAnswer.Text, Sex, Wedlock, tbWork.Text, tbAddress.Text, tbRealName.Text, tbPhone.Text, tbMobile.Text, tbMSN.Text, tbQQ.Text, tbFace.Text, FaceWidth, FaceHeight, tbPhoto.Text, tbSignature.Text, tbMyLike.Text, tbIntro.Text, MyBirthday);
                string[] TempUrlText = new string[] { "返回会员资料编辑" };
                string[] TempSelfUrl = new string[] { AppUrl + "/Member/InfoEdit" + ExtensionName + "?MemberID=" + EditMemberID };
                Handler.Succeed(MyTitle + "成功！", TempUrlText, TempSelfUrl);
            }
            catch (Exception ex)
            {
                Handler.Error(MyTitle, CurrentUrl, string.Empty, ex);
            }
        }

        protected void btUploadFace_Click(object sender, System.EventArgs e)
        {
            string FileName = string.Empty;
            int FileSize;
            string FileExt = string.Empty;
            string StringOne = string.Empty;
            string MyFileType = string.Empty;
            string SavePath = string.Empty;
            try
            {
                //上传目录检查
                string SavePathDir = AppSetting.UploadPath + "\\UserFace";
                if (!Directory.Exists(SavePathDir)) Directory.CreateDirectory(SavePathDir);

                //上传文件检查
                UploadFile obj = AspnetUpload.GetUploadFile("file1");
                // A missing file throws into the same catch, so it gets the same error page as a
                // rejected one.
                if (obj != null)
                {
                    //获取上传文件属性
                    FileSize = System.Convert.ToInt32(obj.ContentLength / 1024);
                    FileName = Path.GetFileNameWithoutExtension(obj.FileName);
                    FileExt = Path.GetExtension(obj.FileName).ToLower();
                    MyFileType = obj.ContentType;
                    StringOne = Member.ID.ToString();
                    //权限检查
                    Braletro.Public.BusinessRules.MemberGroup brMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                    Braletro.Public.Entity.pbMemberGroup MemberGroup = brMemberGroup.LoadData(Member.MemberGroupID);
                    //检查上传空间和上传次数
                    if (MemberGroup.UploadMaxSize > 0 && MemberGroup.UploadMaxSize < FileSize + Member.UploadSize) throw new Exception("上传空间不足，您的剩余上传空间为" + (MemberGroup.UploadMaxSize - Member.UploadSize) + "KB，您当前上传的文件需要占用" + FileSize + "KB");
                    if (MemberGroup.UploadMaxNumOfDay > 0 && MemberGroup.UploadMaxNumOfDay <= Member.UploadOnToday) throw new Exception("您每天只允许上传" + MemberGroup.UploadMaxNumOfDay + "个文件，今天已经达到该限制，不允许上传了");
                    bool CanUpload = false;
                    MemberGroup.UploadFileType = MemberGroup.UploadFileType.TrimEnd('|');
                    // Only .jpg, .gif and .png are accepted. They are compared with the lowercased
                    // extension, so .JPG passes too.
                    string[] MyUploadFileType = ".jpg|.gif|.png".Split('|');
                    for (int i = 0; i < MyUploadFileType.Length; i++)
                    {
                        if (FileExt == MyUploadFileType[i])
                        {
                            CanUpload = true;
                            break;
                        }
                    }
                    if (!CanUpload) throw new Exception("您不允许上传\"" + FileExt + "\"类型的文件");
                    // The file is named after the signed-in member's ID plus the extension, so
                    // later uploads with the same extension by that member target the same path.
                    SavePath = Path.Combine(SavePathDir, StringOne + FileExt);
                    obj.SaveAs(SavePath);
                    // Only the text box changes here; the profile keeps this URL once the form is
                    // saved.
                    tbFace.Text = AppSetting.UploadUrl + "/UserFace/" + StringOne + FileExt;
                }
                else
                    throw new Braletro.Common.Exception.Unknow("未选择上传文件");
            }
            catch (Exception ex)
            {
                // SavePath is set only after every check passes, so a file is deleted only when
                // saving it, or a later step, fails.
                if (!string.IsNullOrEmpty(SavePath)) File.Delete(SavePath);
                Handler.Error("添加音乐", CurrentUrl, string.Empty, ex);
            }
        }
    }
}
