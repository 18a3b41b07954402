-- Braletro seed: member groups, accounts (admin/admin123, blogger/blogger123, member/member123), channel, blog demo, plug-in, side bar, posts.
INSERT INTO pbMemberGroup (ID, Name, Description, OnlineShow, UploadFileType, UploadMaxSize, UploadMaxNumOfDay, EditTimeOut, EditShowTimeOut, `Order`, PowerList, IsSystem) VALUES
(1, '管理员', 'Administrators', 1, '.gif|.jpg|.jpeg|.png|.bmp|.zip|.rar|.txt', 10240, 50, 0, 0, 1, '01111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111', 1),
(2, '博主', 'Bloggers', 1, '.gif|.jpg|.jpeg|.png|.bmp|.zip|.rar|.txt', 10240, 50, 0, 0, 2, '01111110111111111111111111111111111111111111111111111111111110111111100000001111001100000000000000001111111111111111111111111111', 1),
(3, '会员', 'Members', 1, '.gif|.jpg|.jpeg|.png|.bmp|.zip|.rar|.txt', 10240, 50, 0, 0, 3, '00111100000010101111111111111000000000000011101110000000000000000000000000000000000000000000000000000000000000000000000000000000', 1),
(4, '游客', 'Guests', 1, '.gif|.jpg|.jpeg|.png|.bmp|.zip|.rar|.txt', 10240, 50, 0, 0, 4, '00001100000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000', 1);
INSERT INTO pbMemberGroupPower (MemberGroupID, SysType, PowerList) VALUES
(1, 'blog', '01111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111'),
(1, 'public', '01111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111'),
(2, 'blog', '00100111010100000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000'),
(2, 'public', '00111100000000100000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000'),
(3, 'blog', '00000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000'),
(3, 'public', '00111100000000100000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000'),
(4, 'blog', '00000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000'),
(4, 'public', '00001100000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000');
INSERT INTO pbMember (ID, LoginName, DisplayName, Password, Question, Answer, Email, MemberGroupID, Sex, Wedlock, FaceWidth, FaceHeight, Birthday, LastLoginIP, Score, IsSystem) VALUES
(1, 'admin', '管理员', UPPER(MD5('admin123')), '你最喜欢的颜色?', UPPER(MD5('blue')), 'admin@example.com', 1, 3, 5, -1, -1, '1980-01-01', '127.0.0.1', 1, 1),
(2, 'blogger', '博主', UPPER(MD5('blogger123')), '你最喜欢的颜色?', UPPER(MD5('blue')), 'blogger@example.com', 2, 3, 5, -1, -1, '1980-01-01', '127.0.0.1', 1, 0),
(3, 'member', '会员', UPPER(MD5('member123')), '你最喜欢的颜色?', UPPER(MD5('blue')), 'member@example.com', 3, 3, 5, -1, -1, '1980-01-01', '127.0.0.1', 1, 0);
INSERT INTO pbChannel (ID, Name, DisplayName, Visible, IsAggregated, `Order`) VALUES (1, 'default', '综合', 1, 1, 1);
INSERT INTO bgBlog (ID, ChannelID, MemberID, AreaID, Name, Title, SubTitle, Email, Lang, DateFormat, TimeFormat, SkinPath, Editor, StartOfWeek,
 PostPerPage, PostPerRss, CommentPerPage, CommentMaxWord, CommentTimeSpan, CommentState, BlogState, IsAggregated, RssUseExcerpt, AllowPingback,
 ModerationNotify, CommentMaxLinks, CommentUBB, ProxyCheck, PostCount, AllowMyDomainName)
VALUES (1, 1, 2, 0, 'demo', 'Demo Blog', 'A seeded blog', 'blogger@example.com', 'zh-cn', 'yyyy-MM-dd', 'HH:mm:ss', 'Default', 'FCKeditor', 1,
 10, 10, 10, 8000, 5, 1, 1, 1, 1, 1, 1, 2, '010100000', 1, 2, 0);
INSERT INTO pbCategory (ID, ModuleType, ModuleID, ParentID, Name, DisplayName, Visible, `Order`) VALUES (1, 1201, 1, 0, 'notes', '随笔', 1, 1);
INSERT INTO bgArticle (ID, CategoryID, ChannelID, BlogID, Commend, PostState, CommentStatus, PingStatus, AuthorName, Name, Title, Tag, PostType, Body, IsOriginal, PostTime) VALUES
(1, 1, 1, 1, 1, 1, 1, 1, '博主', '', 'Hello Braletro', 'demo', 'Article', '<p>The first post of the demo blog.</p>', 1, '2024-01-15 10:00:00'),
(2, 0, 1, 1, 1, 1, 1, 1, '博主', 'second-post', 'Second post', '', 'Article', '<p>A post reached by its name.</p>', 1, '2024-02-01 09:30:00');
INSERT INTO pbPlugins (ID, Name, Path, Description, Enable, UseMenuLink, UseAdminLink, `Order`) VALUES (1, 'RenteVex', 'Plugins/RenteVex', '链接收藏', 1, 1, 1, 1);
INSERT INTO wpModule (Name, DisplayName, ControlPath) VALUES
('OwnerMemberInfo', '博主资料', '/Blogger/Module/OwnerMemberInfo.ascx'),
('MemberPanel', '会员面板', '/Blogger/Module/MemberPanel.ascx'),
('Search', '搜索', '/Blogger/Module/Search.ascx'),
('CategoryList', '日志分类', '/Blogger/Module/CategoryList.ascx'),
('PostTypeList', '日志类型', '/Blogger/Module/PostTypeList.ascx'),
('RecentComments', '最新评论', '/Blogger/Module/RecentComments.ascx'),
('LinkList', '链接', '/Blogger/Plugins/RenteVex/Module/LinkList.ascx'),
('Statistics', '统计', '/Blogger/Module/Statistics.ascx'),
('News', '公告', '/Blogger/Module/News.ascx'),
('Support', '支持', '/Blogger/Module/Support.ascx');
INSERT INTO wpPlace (DisplayName, Page, Layout) VALUES ('侧边栏', 'Braletro.WebSite.Blogger.Default', 'sidebar');
INSERT INTO wpLayout (OwnerID, Page, Place, Layout) VALUES (0, 'Braletro.WebSite.Blogger.Default', 'sidebar', '<div><module name="OwnerMemberInfo" Title="博主资料"/><module name="MemberPanel" Title="会员面板"/><module name="Search" Title="搜索"/><module name="CategoryList" Title="日志分类"/><module name="PostTypeList" Title="日志类型"/><module name="RecentComments" Title="最新评论"/><module name="LinkList" Title="链接"/><module name="Statistics" Title="统计"/><module name="News" Title="公告"/><module name="Support" Title="支持"/></div>');
INSERT INTO wpLayout (OwnerID, Page, Place, Layout) SELECT 0, Pages.Page, 'sidebar', wpLayout.Layout FROM wpLayout, (SELECT 'Braletro.WebSite.Blogger.ArticleList' AS Page UNION SELECT 'Braletro.WebSite.Blogger.ArticleDisplay') AS Pages WHERE wpLayout.Page = 'Braletro.WebSite.Blogger.Default';
INSERT INTO bgBlogStar (BlogID, Image, Notes, IsValid) VALUES (1, '', '博客之星: Demo Blog', 1);
