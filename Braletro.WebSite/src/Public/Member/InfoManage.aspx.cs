/*
 * Edits a member's profile. The constructor sets MemberPage. Page_Load reads MemberID on every
 * request. On the first request it checks powers 3 and 81, loads the member and fills the form. On
 * every request it ensures the upload folder exists and registers an upload progress bar for
 * btUploadFace. btUploadFace_Click stores a face image and writes its URL into tbFace.
 * btMemberSave_Click validates the birthday, verifies the old password against the edited member
 * or the logged-in member, checks powers 3 and 4, then calls UpdateInfo. An uploaded face is saved
 * with the profile only after the later save click.
 */
using System;

using Braletro.Public.Web.PageBase;
using Braletro.Public.Common;
using Braletro.Public.Entity;

namespace Braletro.WebSite.Public.Member
{
    public partial class InfoManage : Braletro.Public.Web.PageBase.Public
    {
        /// <summary>
        /// Read in Page_Load outside the IsPostBack check, so it is also set when the click
        /// handlers run.
        /// </summary>
        private int EditMemberID;
        /// <summary>
        /// Loaded only on the first request; it stays null during postbacks.
        /// </summary>
        protected pbMember EditMemberData;

        /// <summary>
        /// One business-rules object per page instance, shared by Page_Load and btMemberSave_Click.
        /// </summary>
        private Braletro.Public.BusinessRules.Member brMember = new Braletro.Public.BusinessRules.Member();

        public InfoManage()
        {
            // Set in the constructor, so it is in place before any page event runs.
            MemberPage = true;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.MyTitle = "会员资料编辑";

            this.EditMemberID = Caltenix.DataType.Convert.ToInt32(Caltenix.Web.Request.ReadParamsString("MemberID", string.Empty), 1, int.MaxValue, 0);
            // The script passes /Member/Images/Face/ plus the selected ddlFace value to
            // ChangeFacePreView.
            ddlFace.Attributes.Add("onChange", "ChangeFacePreView('/Member/Images/Face/' + options[selectedIndex].value)");

            if (!IsPostBack)
            {
                // 权限验证

                bool[] powerArray = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(this.Member.MemberGroupID, new int[] { 3, 81 });

                // A member editing their own profile passes with either power 3 or 81. Editing any
                // other member requires power 81, which is index 1.
                if (this.EditMemberID == this.Member.ID)
                {
                    if (!powerArray[0] && !powerArray[1])
                    {
                        Braletro.Common.Web.Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(3));
                        return;
                    }
                }
                else
                {
                    if (!powerArray[1])
                    {
                        Braletro.Common.Web.Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(81));
                        return;
                    }
                }

                // 加载会员信息

                this.EditMemberData = this.brMember.LoadData(this.EditMemberID);

                // Handles a MemberID of 0 or an ID that LoadData doesn't find. The page shows an
                // error and skips filling the form.
                if (null == this.EditMemberData)
                {
                    Braletro.Common.Web.Handler.Error(this.MyTitle, this.CurrentUrl, this.CurrentUrl, new Exception("会员不存在"));
                    return;
                }

                // 显示信息

                if (!string.IsNullOrEmpty(this.EditMemberData.Question))
                {
                    // Once a question or answer is stored, its box is disabled so the member can't
                    // change it here. The loaded text is still what btMemberSave_Click passes to
                    // UpdateInfo.
                    this.tbQuestion.Text = this.EditMemberData.Question;
                    this.tbQuestion.Enabled = false;
                }

                if (!string.IsNullOrEmpty(this.EditMemberData.Answer))
                {
                    this.tbAnswer.Text = this.EditMemberData.Answer;
                    this.tbAnswer.Enabled = false;
                }

                this.rblSex.DataSource = Braletro.Public.Common.Dictionary.Sex.Get();
                this.rblSex.DataTextField = "Value";
                this.rblSex.DataValueField = "Key";
                this.rblSex.DataBind();
                // An option is preselected only when the stored value matches a dictionary key;
                // otherwise none is checked.
                if (this.rblSex.Items.FindByValue(this.EditMemberData.Sex.ToString()) != null)
                    this.rblSex.Items.FindByValue(this.EditMemberData.Sex.ToString()).Selected = true;

                this.rblWedlock.DataSource = Braletro.Public.Common.Dictionary.Wedlock.Get();
                this.rblWedlock.DataTextField = "Value";
                this.rblWedlock.DataValueField = "Key";
                this.rblWedlock.DataBind();
                if (this.rblWedlock.Items.FindByValue(this.EditMemberData.Wedlock.ToString()) != null)
                    this.rblWedlock.Items.FindByValue(this.EditMemberData.Wedlock.ToString()).Selected = true;

                this.tbWork.Text = this.EditMemberData.Work;
                this.tbAddress.Text = this.EditMemberData.Address;
                this.tbRealName.Text = this.EditMemberData.RealName;
                this.tbPhone.Text = this.EditMemberData.Phone;
                this.tbMobile.Text = this.EditMemberData.Mobile;
                this.tbMSN.Text = this.EditMemberData.MSN;
                this.tbQQ.Text = this.EditMemberData.QQ;
                this.tbFace.Text = this.EditMemberData.Face;
                this.tbPhoto.Text = this.EditMemberData.Photo;
                this.tbSignature.Text = this.EditMemberData.Signature;
                this.tbMyLike.Text = this.EditMemberData.MyLike;
                this.tbIntro.Text = this.EditMemberData.Intro;

                // Builds 121 years, from the current year back 120 years; in 2030, for example, it
                // lists 2030 down to 1910. A stored birth year outside that range selects nothing,
                // so the first entry stays selected.
                DateTime t = DateTime.Now;
                for (int i = 0; i <= 120; i++, t = t.AddYears(-1))
                    this.ddlBirthday_Year.Items.Add(t.Year.ToString());

                if (this.ddlBirthday_Year.Items.FindByValue(this.EditMemberData.Birthday.Year.ToString()) != null)
                    this.ddlBirthday_Year.Items.FindByValue(this.EditMemberData.Birthday.Year.ToString()).Selected = true;

                for (int i = 1; i <= 12; i++)
                    this.ddlBirthday_Month.Items.Add(i.ToString());

                if (this.ddlBirthday_Month.Items.FindByValue(this.EditMemberData.Birthday.Month.ToString()) != null)
                    this.ddlBirthday_Month.Items.FindByValue(this.EditMemberData.Birthday.Month.ToString()).Selected = true;

                // The day list is always 1..31 whatever the month, so impossible dates are caught
                // on save.
                for (int i = 1; i <= 31; i++)
                    this.ddlBirthday_Day.Items.Add(i.ToString());

                if (this.ddlBirthday_Day.Items.FindByValue(this.EditMemberData.Birthday.Day.ToString()) != null)
                    this.ddlBirthday_Day.Items.FindByValue(this.EditMemberData.Birthday.Day.ToString()).Selected = true;

                // Face names are the text and image file names are the values used by the onChange
                // preview script.
                this.ddlFace.DataSource = Braletro.Public.Common.Dictionary.Face.Get();
                this.ddlFace.DataTextField = "Key";
                this.ddlFace.DataValueField = "Value";
                this.ddlFace.DataBind();

                // Display only: btMemberSave_Click doesn't read login name, display name or email.
                this.tbLoginName.Value = this.EditMemberData.LoginName;
                this.tbDisplayName.Value = this.EditMemberData.DisplayName;
                this.tbEmail.Value = this.EditMemberData.Email;
            }

            //创建上传目录
            string UploadPath = Braletro.Common.AppSetting.UploadPath;
            // Runs on every request, postbacks included, so the upload root exists before any
            // upload.
            if (!System.IO.Directory.Exists(UploadPath)) System.IO.Directory.CreateDirectory(UploadPath);

            Bestcomy.Web.Controls.Upload.AspnetUpload AspnetUpload1 = new Bestcomy.Web.Controls.Upload.AspnetUpload();
            AspnetUpload1.UploadFolder = UploadPath;   //指定文件上传路径，支持虚拟相对路径
            // Attaches the upload component's progress display to btUploadFace; the file itself is
            // handled in btUploadFace_Click.
            AspnetUpload1.RegisterModelessProgressBar(this.btUploadFace);
        }

        protected void btMemberSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Sex and wedlock are read with 1 as the lower bound and each enum's 保密 member as
                // the upper bound, with -1 as the default.
                short sex = Caltenix.DataType.Convert.ToInt16(this.rblSex.SelectedValue, (short)1, (short)Braletro.Public.Common.Dictionary.Sex.EnumSex.保密, (short)-1);
                short wedlock = Caltenix.DataType.Convert.ToInt16(this.rblWedlock.SelectedValue, (short)1, (short)Braletro.Public.Common.Dictionary.Wedlock.EnumWedlock.保密, (short)-1);
                // The date is built as "year-month-day" from the three lists, with
                // MixDateTime..now as the bounds and MixDateTime as the default.
                DateTime birthday = Caltenix.DataType.Convert.ToDateTime(this.ddlBirthday_Year.SelectedValue + "-" + this.ddlBirthday_Month.SelectedValue + "-" + this.ddlBirthday_Day.SelectedValue, Caltenix.DataType.ConstValue.MixDateTime, DateTime.Now, Caltenix.DataType.ConstValue.MixDateTime);
                int bYear, bMonth, bDay;
                // Needed because the day list allows 31 for every month. For 2023-2-30,
                // DaysInMonth(2023, 2) is 28 and 30 > 28, so the save is rejected. For 2024-2-29
                // the month has 29 days, so it passes.
                if (int.TryParse(this.ddlBirthday_Year.SelectedValue, out bYear) && int.TryParse(this.ddlBirthday_Month.SelectedValue, out bMonth) && int.TryParse(this.ddlBirthday_Day.SelectedValue, out bDay) && bDay > DateTime.DaysInMonth(bYear, bMonth))
                {
                    Braletro.Common.Web.Handler.Error(this.MyTitle, this.CurrentUrl, this.CurrentUrl, new Exception("生日日期无效!"));
                    return;
                }

                // Face width and height are read with -1..120 as the bounds and -1 as the default.
                int faceWidth = Caltenix.DataType.Convert.ToInt32(this.tbFaceWidth.Text, -1, 120, -1);
                int faceHeight = Caltenix.DataType.Convert.ToInt32(this.tbFaceHeight.Text, -1, 120, -1);

                // This uses powers 3 and 4, unlike the 3 and 81 checked in Page_Load.
                bool[] powerArray = new Braletro.Public.BusinessRules.MemberGroup().PowerCheck(this.Member.MemberGroupID, new int[] { 3, 4 });
                try
                {
                    // If the old password matches the edited member, either power 3 or 4 is
                    // enough. If Check throws, the catch tries the logged-in member's password
                    // instead, and that path requires power 4.
                    this.brMember.Check(EditMemberID, OldPassword.Text, string.Empty);
                    if (!powerArray[0] && !powerArray[1])
                    {
                        Braletro.Common.Web.Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(3));
                        return;
                    }
                }
                catch
                {
                    try
                    {
                        brMember.Check(this.Member.ID, OldPassword.Text, string.Empty);
                    }
                    catch(Exception ex)
                    {
                        Braletro.Common.Web.Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, ex);
                        return;
                    }

                    if (!powerArray[1])
                    {
                        Braletro.Common.Web.Handler.Error(this.MyTitle, this.CurrentUrl, this.RedirectUrl, new Braletro.Common.Exception.PowerCheck(4));
                        return;
                    }
                }

                // Passwords are compared only when a new one is entered; with an empty box
                // tbPassword.Text goes to UpdateInfo as is.
                if (!string.IsNullOrEmpty(this.tbPassword.Text) && this.tbPassword.Text != this.tbPasswordEnter.Text)
                {
                    Braletro.Common.Web.Handler.Error("修改会员设置", this.CurrentUrl, this.CurrentUrl, new Exception("两次密码输入不一致!"));
                    return;
                }

                brMember.UpdateInfo(this.EditMemberID, this.tbPassword.Text, this.tbQuestion.Text, this.tbAnswer.Text, sex, wedlock, this.tbWork.Text, this.tbAddress.Text, this.tbRealName.Text, this.tbPhone.Text, this.tbMobile.Text, this.tbMSN.Text, this.tbQQ.Text, this.tbFace.Text, faceWidth, faceHeight, this.tbPhoto.Text, this.tbSignature.Text, this.tbMyLike.Text, this.tbIntro.Text, birthday);

                // The success link returns to the InfoEdit page for the same MemberID.
                Braletro.Common.Web.Handler.Succeed(this.MyTitle + "成功！", new string[] { "返回会员资料编辑" }, new string[] { this.AppUrl + "/Member/InfoEdit" + this.ExtensionName + "?MemberID=" + EditMemberID.ToString() });
            }
            catch(Exception ex)
            {
                Braletro.Common.Web.Handler.Error(this.MyTitle, this.CurrentUrl, string.Empty, ex);
            }
        }

        protected void btUploadFace_Click(object sender, EventArgs e)
        {
            // Declared outside the try so the catch can see filePath.
            int fileSize = 0;
            string fileName = string.Empty;
            string fileType = string.Empty;
            string fileNewName = string.Empty;
            string filePath = string.Empty;

            try
            {
                //获得上传目录
                string uploadPath = Braletro.Common.AppSetting.UploadPath + @"\UserFace";

                //创建上传目录
                if (!System.IO.Directory.Exists(uploadPath)) System.IO.Directory.CreateDirectory(uploadPath);

                //初始化上传控件
                Bestcomy.Web.Controls.Upload.UploadFile upload = Bestcomy.Web.Controls.Upload.AspnetUpload.GetUploadFile("file1");

                //如果存在File对象
                #region 如果存在File对象

                if (null != upload)
                {
                    //得到文件大小
                    fileSize = System.Convert.ToInt32(upload.ContentLength / 1024);

                    //得到文件名
                    fileName = System.IO.Path.GetFileNameWithoutExtension(upload.FileName);

                    //得到文件类型
                    fileType = System.IO.Path.GetExtension(upload.FileName).ToLower();

                    //以会员ID作为文件名
                    fileNewName = this.Member.ID.ToString();
                    
                    //权限判断        
                    Braletro.Public.BusinessRules.MemberGroup brMemberGroup = new Braletro.Public.BusinessRules.MemberGroup();
                    // UploadMaxSize is in KB and compared with fileSize plus Member.UploadSize.
                    // fileSize is ContentLength/1024 with integer division, so a 1500-byte file
                    // counts as 1 KB. A limit of 0 or below disables the check.
                    pbMemberGroup uploadMaxAuthority = brMemberGroup.LoadData(this.Member.MemberGroupID);
                    
                    // 除去0和负数的情况
                    if (uploadMaxAuthority.UploadMaxSize > 0 && uploadMaxAuthority.UploadMaxSize < fileSize + this.Member.UploadSize)
                        throw new Exception("上传空间不足，您的剩余上传空间为" + (uploadMaxAuthority.UploadMaxSize - this.Member.UploadSize) + "KB，您当前上传的文件需要占用" + fileSize + "KB");

                    // Uses <=, so with a limit of 5 and 5 uploads already today, the sixth is
                    // refused.
                    if (uploadMaxAuthority.UploadMaxNumOfDay > 0 && uploadMaxAuthority.UploadMaxNumOfDay <= this.Member.UploadOnToday)
                        throw new Exception("您每天只允许上传" + uploadMaxAuthority.UploadMaxNumOfDay + "个文件，今天已经达到该限制，不允许上传了");

                    //判断文件类型
                    bool isUploadTypeRight = false;

                    uploadMaxAuthority.UploadFileType = uploadMaxAuthority.UploadFileType.TrimEnd('|');
                    // Only .jpg, .gif and .png are accepted. The extension was lowercased above,
                    // so ".JPG" matches.
                    string[] typeArray = ".jpg|.gif|.png".Split('|');

                    for (int i = 0; i < typeArray.Length; i++)
                    {
                        if (fileType == typeArray[i])
                        {
                            isUploadTypeRight = true;
                            break;
                        }
                    }

                    if (!isUploadTypeRight)
                        throw new Exception("您不允许上传\"" + fileType + "\"类型的文件");
            
                    //存储到服务器中的全路径
                    filePath = System.IO.Path.Combine(uploadPath, fileNewName + fileType);

                    //存储文件
                    upload.SaveAs(filePath);

                    // The file is named after the logged-in member's ID, not EditMemberID. A new
                    // upload with the same extension replaces the earlier file, and the URL only
                    // reaches the profile when it is saved.
                    tbFace.Text = Braletro.Common.AppSetting.UploadUrl + @"/UserFace/" + fileNewName + fileType;
                }
                    //如果不存在File对象
                else { throw new Braletro.Common.Exception.Unknow("未选择上传文件"); }

                #endregion
            }
            catch(Exception ex)
            {
                //删除已经上传的文件
                if (!string.IsNullOrEmpty(filePath)) System.IO.File.Delete(filePath);
                // filePath is set only just before SaveAs, so a file rejected for size, daily
                // count or type leaves nothing to delete.
                Braletro.Common.Web.Handler.Error("添加音乐", this.CurrentUrl, string.Empty, ex);
            }
        }
    }
}
