-- SQLite schema of the site, with the one settings row and the administrator it needs to run.
-- The start script creates App_Data/alrevan.db from this file when the database is absent.
CREATE TABLE alrevan_Setting (
    SiteName NVARCHAR(100), SiteUrl NVARCHAR(255), SiteEnabled BIT NOT NULL DEFAULT 1,
    MetaKeyWord NVARCHAR(255), MetaDescr NVARCHAR(255), Theme NVARCHAR(50), WapTheme NVARCHAR(50),
    WapEnabled BIT NOT NULL DEFAULT 0, WapDomain NVARCHAR(100), AuthcodeEnabled BIT NOT NULL DEFAULT 1,
    MapEnabled BIT NOT NULL DEFAULT 1, MapRowCount INT NOT NULL DEFAULT 100, TotalType INT NOT NULL DEFAULT 1,
    CacheEnabled BIT NOT NULL DEFAULT 0, CacheExpire INT NOT NULL DEFAULT 60, CacheType INT NOT NULL DEFAULT 4,
    OAuthQzoneEnabled BIT NOT NULL DEFAULT 0, OAuthQzoneAppID NVARCHAR(50), OAuthQzoneAppKey NVARCHAR(50),
    UserCount INT NOT NULL DEFAULT 0, RssEnabled BIT NOT NULL DEFAULT 1, RssRowCount INT NOT NULL DEFAULT 20,
    RssShowType INT NOT NULL DEFAULT 3, PageSize INT NOT NULL DEFAULT 10, PostCount INT NOT NULL DEFAULT 0,
    CommentEnabled BIT NOT NULL DEFAULT 1, CommentSort INT NOT NULL DEFAULT 0, CommentPageSize INT NOT NULL DEFAULT 10,
    CommentAudit INT NOT NULL DEFAULT 1, CommentDirty NTEXT NOT NULL DEFAULT '', CommentCount INT NOT NULL DEFAULT 0,
    PicMaskEnabled BIT NOT NULL DEFAULT 0, PicMaskFile NVARCHAR(255), PicMaskPos INT NOT NULL DEFAULT 1024,
    PicQuality INT NOT NULL DEFAULT 80, UpfileCount INT NOT NULL DEFAULT 0, UpfileSize BIGINT NOT NULL DEFAULT 0,
    JobCount INT NOT NULL DEFAULT 0, JobTryCount INT NOT NULL DEFAULT 0, CodeHead NTEXT, CodeFoot NTEXT,
    CreateDate DATETIME NOT NULL DEFAULT (datetime(CURRENT_TIMESTAMP,'localtime'))
);

CREATE TABLE alrevan_Category (
    CategoryID INTEGER PRIMARY KEY AUTOINCREMENT, Url NVARCHAR(255), Name NVARCHAR(100) NOT NULL,
    RssEnabled BIT NOT NULL DEFAULT 1, MapEnabled BIT NOT NULL DEFAULT 1, Rewrite NVARCHAR(255),
    HomeTheme NVARCHAR(50), ListTheme NVARCHAR(50), PostTheme NVARCHAR(50),
    PostCount INT NOT NULL DEFAULT 0, CommentCount INT NOT NULL DEFAULT 0, DisplayOrder INT NOT NULL DEFAULT 0,
    CreateDate DATETIME NOT NULL DEFAULT (datetime(CURRENT_TIMESTAMP,'localtime'))
);

CREATE TABLE alrevan_Post (
    PostID INTEGER PRIMARY KEY AUTOINCREMENT, CategoryID INT, UserID INT, Url NVARCHAR(255), Rewrite NVARCHAR(255),
    Theme NVARCHAR(50), Face NVARCHAR(255), Title NVARCHAR(255) NOT NULL, TitleStyle INT NOT NULL DEFAULT 0,
    TitleColor NVARCHAR(20), Summary NTEXT, Content NTEXT NOT NULL DEFAULT '', Source NVARCHAR(100), Author NVARCHAR(50),
    Tags NVARCHAR(255), Enabled BIT NOT NULL DEFAULT 1, IsTop BIT NOT NULL DEFAULT 0, IsHide BIT NOT NULL DEFAULT 0,
    IsPic BIT NOT NULL DEFAULT 0, IsFace BIT NOT NULL DEFAULT 0, ViewCount INT NOT NULL DEFAULT 0,
    CommentEnabled BIT NOT NULL DEFAULT 1, CommentCount INT NOT NULL DEFAULT 0,
    LastDate DATETIME NOT NULL DEFAULT (datetime(CURRENT_TIMESTAMP,'localtime')),
    PostDate DATETIME NOT NULL DEFAULT (datetime(CURRENT_TIMESTAMP,'localtime'))
);

CREATE TABLE alrevan_Comment (
    CommentID INTEGER PRIMARY KEY AUTOINCREMENT, PostID INT NOT NULL, UserID INT, IsAudit BIT NOT NULL DEFAULT 0,
    IsWap BIT NOT NULL DEFAULT 0, Name NVARCHAR(50), Email NVARCHAR(100), Content NTEXT NOT NULL, IPAddr NVARCHAR(50),
    PostDate DATETIME NOT NULL DEFAULT (datetime(CURRENT_TIMESTAMP,'localtime'))
);

CREATE TABLE alrevan_User (
    UserID INTEGER PRIMARY KEY AUTOINCREMENT, UserName NVARCHAR(50) NOT NULL UNIQUE, PassWord NVARCHAR(50) NOT NULL,
    OAuthQzoneID NVARCHAR(50), RealName NVARCHAR(50), Email NVARCHAR(100), Description NTEXT,
    IsLock BIT NOT NULL DEFAULT 0, IsAdmin BIT NOT NULL DEFAULT 0, PostCount INT NOT NULL DEFAULT 0,
    CommentCount INT NOT NULL DEFAULT 0, LoginCount INT NOT NULL DEFAULT 0, LastIP NVARCHAR(50), LastDate DATETIME,
    RegIP NVARCHAR(50), RegDate DATETIME NOT NULL DEFAULT (datetime(CURRENT_TIMESTAMP,'localtime'))
);

CREATE TABLE alrevan_Job (
    JobID INTEGER PRIMARY KEY AUTOINCREMENT, Type INT, Url NVARCHAR(255), Rewrite NVARCHAR(255), Theme NVARCHAR(50),
    Enabled BIT NOT NULL DEFAULT 1, ViewCount INT NOT NULL DEFAULT 0, TryCount INT NOT NULL DEFAULT 0,
    Name NVARCHAR(100) NOT NULL, Area NVARCHAR(100), Count INT, Salary DECIMAL(18,2), Sex INT, Age INT, Degree INT,
    Experience INT, Content NTEXT, EndDate DATETIME,
    CreateDate DATETIME NOT NULL DEFAULT (datetime(CURRENT_TIMESTAMP,'localtime'))
);

CREATE TABLE alrevan_JobTry (
    TryID INTEGER PRIMARY KEY AUTOINCREMENT, JobID INT NOT NULL, RealName NVARCHAR(50) NOT NULL, Sex INT, Wedding INT,
    Bday DATETIME, School NVARCHAR(100), Contact NVARCHAR(100), Addr NVARCHAR(255), EducationNote NTEXT,
    WorkNote NTEXT, Remark NTEXT, FileUrl NVARCHAR(255), IPAddr NVARCHAR(50),
    PostDate DATETIME NOT NULL DEFAULT (datetime(CURRENT_TIMESTAMP,'localtime'))
);

CREATE TABLE alrevan_Link (
    LinkID INTEGER PRIMARY KEY AUTOINCREMENT, Name NVARCHAR(100) NOT NULL, Url NVARCHAR(255), Logo NVARCHAR(255),
    DisplayOrder INT NOT NULL DEFAULT 0,
    CreateDate DATETIME NOT NULL DEFAULT (datetime(CURRENT_TIMESTAMP,'localtime'))
);

INSERT INTO alrevan_Setting (SiteName, SiteUrl, MetaKeyWord, MetaDescr, Theme, WapTheme, WapDomain, UserCount, CommentDirty, PicMaskFile, CodeHead, CodeFoot)
VALUES ('alrevan', '', 'alrevan', 'alrevan', 'Default', 'Wap', '', 1, '', '', '', '');

-- administrator: user name admin, password admin (stored as Text.HashMD5 stores it)
INSERT INTO alrevan_User (UserName, PassWord, RealName, IsAdmin, RegIP)
VALUES ('admin', '21232F297A57A5A743894A0E4A801FC3', 'admin', 1, '127.0.0.1');
