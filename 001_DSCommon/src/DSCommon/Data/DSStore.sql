-- 幻灯片库（DSStore）的表结构：SqlSlide / SqlSlideCategory 读写的全部列。
-- SQL Server（T-SQL）脚本；本机以 stubs/SqlServer 代替 SQL Server，启动时载入本脚本。

CREATE TABLE [DSStore_Slide] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Guid] varchar(40) NOT NULL,
    [Name] nvarchar(256) NULL,
    [Description] nvarchar(512) NULL,
    [Barcode] varchar(20) NULL,
    [CreatorID] int NULL,
    [ScanMachineInfo] nvarchar(256) NULL,
    [CreateTime] datetime NOT NULL DEFAULT (getdate()),
    [UpdateTime] datetime NOT NULL DEFAULT (getdate()),
    [URL] nvarchar(512) NULL,
    [FileSize] bigint NOT NULL DEFAULT (0),
    [LockUserID] int NULL,
    [LastLockTime] datetime NULL,
    [SlideType] int NOT NULL DEFAULT (1),
    [ImgScanObjective] float NOT NULL DEFAULT (0),
    [ImgScanRegion] varchar(256) NULL,
    [ImgSize] varchar(256) NULL,
    [Thumbnail] image NULL,
    [IsLocal] bit NOT NULL DEFAULT (1),
    [ImportTime] datetime NOT NULL DEFAULT (getdate()),
    [HasCategory] bit NOT NULL DEFAULT (0)
);

CREATE TABLE [DSStore_SlideCategory] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SlideID] int NOT NULL,
    [CategoryID] int NOT NULL,
    [SlideOrder] int NOT NULL DEFAULT (0)
);
