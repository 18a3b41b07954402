/*
 * Holds one link's data as a serializable entity, with plain get/set properties over private
 * fields and no checks of its own. The constant groups give each property's name as a string and
 * its allowed range. Integer fields get numeric bounds, and each text field gets a minimum length,
 * a maximum length and a safe-level string, in the same form that the category rules pass to
 * SafeFilter and ParamsError. Input checks for links can read their limits here, and CategoryID
 * ties each link to its category.
 */
using System;
using Braletro.Common.Entity;

namespace Braletro.Blog.Plugins.RenteVex.Entity
{
    [Serializable]
    public class bgLink : BaseClass
    {

        /// <summary>
        /// Each __ constant equals its property's name, so code can refer to the property by a
        /// shared string.
        /// </summary>
        public const string __BlogID = "BlogID";
        /// <summary>
        /// BlogID and CategoryID allow 1 to int.MaxValue, matching the category rules, which reject
        /// IDs below 1.
        /// </summary>
        public const int BlogID_MixValue = 1;
        public const int BlogID_MaxValue = 2147483647;

        public const string __CategoryID = "CategoryID";
        public const int CategoryID_MixValue = 1;
        public const int CategoryID_MaxValue = 2147483647;

        public const string __Rating = "Rating";
        /// <summary>
        /// The Rating and Order bounds are the full ranges of short and int, so every value of the
        /// property type falls within them.
        /// </summary>
        public const short Rating_MixValue = -32768;
        public const short Rating_MaxValue = 32767;

        public const string __Order = "Order";
        public const int Order_MixValue = -2147483648;
        public const int Order_MaxValue = 2147483647;

        /// <summary>
        /// Visible has only a name constant, since a bool has no range or length.
        /// </summary>
        public const string __Visible = "Visible";
        public const string __Name = "Name";
        public const int Name_MixLength = 1;
        /// <summary>
        /// Name allows up to 120 characters, twice the 60-character limit on a category name.
        /// </summary>
        public const int Name_MaxLength = 120;
        public const string Name_SafeLevel="1111100";

        public const string __Url = "Url";
        public const int Url_MixLength = 1;
        public const int Url_MaxLength = 255;
        public const string Url_SafeLevel="1111100";

        public const string __Icon = "Icon";
        public const int Icon_MixLength = 0;
        public const int Icon_MaxLength = 60;
        public const string Icon_SafeLevel="1111100";

        public const string __Image = "Image";
        public const int Image_MixLength = 0;
        public const int Image_MaxLength = 255;
        public const string Image_SafeLevel="1111100";

        public const string __Target = "Target";
        public const int Target_MixLength = 0;
        public const int Target_MaxLength = 20;
        /// <summary>
        /// Target and Rel share the safe-level string that a category's SortOrder uses, which
        /// differs from the other text fields.
        /// </summary>
        public const string Target_SafeLevel="1111110";

        public const string __Description = "Description";
        public const int Description_MixLength = 0;
        public const int Description_MaxLength = 255;
        public const string Description_SafeLevel="1111100";

        public const string __Rel = "Rel";
        public const int Rel_MixLength = 0;
        public const int Rel_MaxLength = 255;
        public const string Rel_SafeLevel="1111110";

        public const string __RssUrl = "RssUrl";
        public const int RssUrl_MixLength = 0;
        public const int RssUrl_MaxLength = 255;
        public const string RssUrl_SafeLevel="1111100";

        public const string __Notes = "Notes";
        public const int Notes_MixLength = 0;
        /// <summary>
        /// Notes is the longest text field at 4000 characters and has a safe-level string of its
        /// own.
        /// </summary>
        public const int Notes_MaxLength = 4000;
        public const string Notes_SafeLevel="1100000";

        #region Private Variable

        /// <summary>
        /// Backing fields hold 0, false or null until set, and nothing in this class enforces the
        /// constants above.
        /// </summary>
        private int m_BlogID;
        private int m_CategoryID;
        private short m_Rating;
        private int m_Order;
        private bool m_Visible;
        private string m_Name;
        private string m_Url;
        private string m_Icon;
        private string m_Image;
        private string m_Target;
        private string m_Description;
        private string m_Rel;
        private string m_RssUrl;
        private string m_Notes;

        #endregion

        #region Public Property


        public int BlogID
        {
            get { return this.m_BlogID; }
            set { this.m_BlogID = value; }
        }

        /// <summary>
        /// CategoryID is the only value set on the bgLink that the category rules pass to
        /// Link.CleanIndexCache after updating a category.
        /// </summary>
        public int CategoryID
        {
            get { return this.m_CategoryID; }
            set { this.m_CategoryID = value; }
        }

        public short Rating
        {
            get { return this.m_Rating; }
            set { this.m_Rating = value; }
        }

        public int Order
        {
            get { return this.m_Order; }
            set { this.m_Order = value; }
        }

        public bool Visible
        {
            get { return this.m_Visible; }
            set { this.m_Visible = value; }
        }

        public string Name
        {
            get { return this.m_Name; }
            set { this.m_Name = value; }
        }

        public string Url
        {
            get { return this.m_Url; }
            set { this.m_Url = value; }
        }

        public string Icon
        {
            get { return this.m_Icon; }
            set { this.m_Icon = value; }
        }

        public string Image
        {
            get { return this.m_Image; }
            set { this.m_Image = value; }
        }

        public string Target
        {
            get { return this.m_Target; }
            set { this.m_Target = value; }
        }

        public string Description
        {
            get { return this.m_Description; }
            set { this.m_Description = value; }
        }

        public string Rel
        {
            get { return this.m_Rel; }
            set { this.m_Rel = value; }
        }

        public string RssUrl
        {
            get { return this.m_RssUrl; }
            set { this.m_RssUrl = value; }
        }

        public string Notes
        {
            get { return this.m_Notes; }
            set { this.m_Notes = value; }
        }


        #endregion
    }
}
