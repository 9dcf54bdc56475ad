-- ZALVALIX 工程数据库：表结构与最简数据（SQL Server 2016 及以上）
-- 建库：sqlcmd -S localhost -E -f 65001 -i src\Database\ZALVALIX.sql （本文件为 UTF-8 编码）
-- 程序经 App.config 的 Fendafen 连接（计算、设置参数、流量控制阀窗口）读取本库；
-- 新建项目、管道属性和阀门窗口经 MyStringDll.dll 给出的 hchddatabase 连接读取同一批表。
-- 一致性：管材编号(pipe_style)为数字，因计算中以 pipe_style={0} 不加引号筛选；
-- 口径序号(size_index)0..16 对应 DN15..DN450，口径表、当量长度表和各阀门参数表的行号都按此序号排列。

IF DB_ID(N'hchddatabase') IS NULL
    CREATE DATABASE hchddatabase;
GO
USE hchddatabase;
GO

DROP VIEW IF EXISTS pipe_material_in_project, PipeTable, [20];
DROP FUNCTION IF EXISTS 资源查询不带编号;
DROP TABLE IF EXISTS UpGrade, PublicNotice, Money, THERMALPROPERTY, 管材, pipe_size, equal_length,
    基础价格, 管件价格, BalanceValve, DiffPressureValve, FlowControlValve, 平衡阀参数, 压差控制阀参数, 流量控制阀参数;
GO

-- 升级表：Version = 版本号×1000；Version/1000 大于程序版本(1.31)且 IsNeedCheck='是' 时弹出升级窗口
CREATE TABLE UpGrade (
    Version     int           NOT NULL,
    FilePath    nvarchar(260) NOT NULL,  -- 下载地址
    Narrative   nvarchar(500) NOT NULL,  -- 升级说明
    IsNeedCheck nvarchar(10)  NOT NULL
);
INSERT INTO UpGrade VALUES (1310, N'', N'当前版本 1.31', N'否');

-- 通知表：Content 非空且 IsNeedCheck='是' 时启动时显示
CREATE TABLE PublicNotice (
    ID          int IDENTITY  PRIMARY KEY,
    Content     nvarchar(1000) NOT NULL,
    IsNeedCheck nvarchar(10)   NOT NULL
);
INSERT INTO PublicNotice (Content, IsNeedCheck) VALUES (N'', N'否');

-- 收费表（程序只读取，不使用）
CREATE TABLE Money (
    Item   nvarchar(50)  NOT NULL,
    Amount decimal(10,2) NOT NULL
);
INSERT INTO Money VALUES (N'软件使用费', 0);

-- 水的物性：平均水温 2.0..85.0 ℃ 每 0.1 ℃，86..130 ℃ 每 1 ℃（与程序对平均水温的取整一致）
-- DENSITY kg/m³ (Kell 公式)，kinematicViscosity mm²/s (Vogel 公式求动力黏度再除以密度)
CREATE TABLE THERMALPROPERTY (
    TEMPERATURE        float NOT NULL PRIMARY KEY,
    DENSITY            float NOT NULL,
    kinematicViscosity float NOT NULL
);
WITH n AS (SELECT 20 AS i UNION ALL SELECT i + 1 FROM n WHERE i < 1300)
INSERT INTO THERMALPROPERTY
SELECT t.T, ROUND(r.rho, 2), ROUND(0.02939E0 * EXP(507.88E0 / (t.T + 123.85E0)) / r.rho * 1000, 4)
FROM n
CROSS APPLY (SELECT n.i / 10E0 AS T) t
CROSS APPLY (SELECT (999.83952E0 + 16.945176E0 * t.T - 7.9870401E-3 * POWER(t.T, 2) - 46.170461E-6 * POWER(t.T, 3)
                     + 105.56302E-9 * POWER(t.T, 4) - 280.54253E-12 * POWER(t.T, 5)) / (1 + 16.879850E-3 * t.T) AS rho) r
WHERE n.i <= 850 OR n.i % 10 = 0
OPTION (MAXRECURSION 2000);

-- 口径序号与各表的每口径数值
CREATE TABLE #口径 (
    口径序号 int PRIMARY KEY,
    尺寸     nvarchar(20),
    内径     float,          -- mm
    Kvs      float,          -- 平衡阀/流量控制阀全开 Kv，m³/h
    流量     float           -- 压差控制阀额定流量，t/h
);
INSERT INTO #口径 VALUES
    (0,  N'DN15',  15.7,    2.5,   0.8),
    (1,  N'DN20',  21.3,    5,     1.5),
    (2,  N'DN25',  27.3,    8,     2.5),
    (3,  N'DN32',  36.0,    14,    4),
    (4,  N'DN40',  41.9,    20,    6),
    (5,  N'DN50',  53.9,    32,    10),
    (6,  N'DN65',  69.7,    60,    16),
    (7,  N'DN80',  82.5,    90,    25),
    (8,  N'DN100', 107.1,   150,   40),
    (9,  N'DN125', 132.5,   240,   60),
    (10, N'DN150', 160.3,   340,   90),
    (11, N'DN200', 210.1,   600,   160),
    (12, N'DN250', 263.0,   950,   250),
    (13, N'DN300', 312.7,   1350,  360),
    (14, N'DN350', 344.4,   1800,  500),
    (15, N'DN400', 393.8,   2400,  650),
    (16, N'DN450', 444.4,   3000,  800);

-- 管材：第1列(管材编号)既是管道的 PipeStyle，也是该管材口径表的表名；行序与 pipe_material_in_project 相同
CREATE TABLE 管材 (
    序号     int          PRIMARY KEY,
    管材编号 nvarchar(20) NOT NULL,
    管材类型 nvarchar(50) NOT NULL
);
INSERT INTO 管材 VALUES (1, N'20', N'20号钢无缝钢管');

-- 管道口径表（计算读取 internal_diameter 和 size_text）
CREATE TABLE pipe_size (
    pipe_style        int          NOT NULL,
    size_index        int          NOT NULL,
    size_text         nvarchar(20) NOT NULL,
    internal_diameter float        NOT NULL,  -- mm
    PRIMARY KEY (pipe_style, size_index)
);
INSERT INTO pipe_size SELECT 20, 口径序号, 尺寸, 内径 FROM #口径;

-- 局部阻力当量长度(m)：每行一种管件的一个口径，该管件列为口径序号，其余管件列为空；
-- equalLength = ζ·d/λ，λ = 0.11·(K/d)^0.25，K = 0.5 mm
CREATE TABLE equal_length (
    Elbow                    int,
    Gate_Valve               int,
    Butterfly_Valve          int,
    Sleeve_Comp              int,
    Bellows_Comp             int,
    Y_Strainer               int,
    Division_Tee_Straight    int,
    Division_Tee_Side        int,
    Combination_Tee_Straight int,
    Combination_Tee_Side     int,
    Division_Tee             int,
    Combination_Tee          int,
    Reducer                  int,
    equalLength              float NOT NULL
);
INSERT INTO equal_length
SELECT IIF(f.k = 'Elbow', s.口径序号, NULL), IIF(f.k = 'Gate_Valve', s.口径序号, NULL),
       IIF(f.k = 'Butterfly_Valve', s.口径序号, NULL), IIF(f.k = 'Sleeve_Comp', s.口径序号, NULL),
       IIF(f.k = 'Bellows_Comp', s.口径序号, NULL), IIF(f.k = 'Y_Strainer', s.口径序号, NULL),
       IIF(f.k = 'Division_Tee_Straight', s.口径序号, NULL), IIF(f.k = 'Division_Tee_Side', s.口径序号, NULL),
       IIF(f.k = 'Combination_Tee_Straight', s.口径序号, NULL), IIF(f.k = 'Combination_Tee_Side', s.口径序号, NULL),
       IIF(f.k = 'Division_Tee', s.口径序号, NULL), IIF(f.k = 'Combination_Tee', s.口径序号, NULL),
       IIF(f.k = 'Reducer', s.口径序号, NULL),
       ROUND(f.zeta * s.内径 / 1000 / (0.11E0 * POWER(0.5E0 / s.内径, 0.25E0)), 2)
FROM #口径 s
CROSS JOIN (VALUES ('Elbow', 0.5E0), ('Gate_Valve', 0.5E0), ('Butterfly_Valve', 0.3E0), ('Sleeve_Comp', 0.2E0),
                   ('Bellows_Comp', 0.2E0), ('Y_Strainer', 2.0E0), ('Division_Tee_Straight', 1.0E0),
                   ('Division_Tee_Side', 1.5E0), ('Combination_Tee_Straight', 1.0E0), ('Combination_Tee_Side', 2.0E0),
                   ('Division_Tee', 3.0E0), ('Combination_Tee', 3.0E0), ('Reducer', 0.1E0)) f(k, zeta);

-- 预算价格（示例数值；程序只读取，不使用）
CREATE TABLE 基础价格 (
    管材编号 int          NOT NULL,
    口径序号 int          NOT NULL,
    尺寸     nvarchar(20) NOT NULL,
    单价     decimal(10,2) NOT NULL  -- 元/m
);
INSERT INTO 基础价格 VALUES (20, 5, N'DN50', 60), (20, 8, N'DN100', 130), (20, 11, N'DN200', 320);

CREATE TABLE 管件价格 (
    管件     nvarchar(50) NOT NULL,
    口径序号 int          NOT NULL,
    尺寸     nvarchar(20) NOT NULL,
    单价     decimal(10,2) NOT NULL  -- 元/个
);
INSERT INTO 管件价格 VALUES (N'弯头', 5, N'DN50', 15), (N'三通', 5, N'DN50', 25), (N'闸阀', 5, N'DN50', 180);

-- 阀门型号（阀门设置窗口）；ValveName 与各阀门参数表的阀门类型/选项型式一致，
-- 平衡阀的默认型号为 CommandMessage.ChangeBalanceValveModelSuccessMsg
CREATE TABLE BalanceValve (
    ValveName               nvarchar(50) PRIMARY KEY,
    ValveMinAuthority       float,
    ValveMinReductionFactor float,
    ValveMaxReductionFactor float,
    ValveDesignPreDropKpa   float,
    K                       float
);
INSERT INTO BalanceValve VALUES (N'静态平衡阀', 0.3, 1.1, 0.9, 10, 1);

CREATE TABLE DiffPressureValve (
    ValveName                          nvarchar(50) PRIMARY KEY,
    ValveOpenFactor                    float,
    NominalKv                          float,
    NominalFlow                        float,
    MaxFlowPressureDropAlarmKpa        float,
    MaxFlowReductionFactor             float,
    RemainKv                           float,
    MinWorkPressAmplificationFactor    float,
    MinControlPressAmplificationFactor float
);
INSERT INTO DiffPressureValve VALUES (N'自力式压差控制阀', 0.8, NULL, NULL, 20, 0.9, NULL, 1.2, 1.2);

CREATE TABLE FlowControlValve (
    ValveName                   nvarchar(50) PRIMARY KEY,
    RegulationStyle             nvarchar(50),
    NominalKv                   float,
    MaxFlowPressureDropAlarmKpa float,
    MaxFlowReductionFactor      float,
    Kv100                       float
);
INSERT INTO FlowControlValve VALUES (N'自力式流量控制阀', N'自力式', NULL, 20, 0.9, NULL);

-- 阀门参数表（计算读取），每种型号一行一口径，按口径序号排列
CREATE TABLE 平衡阀参数 (
    阀门类型 nvarchar(50) NOT NULL,
    口径序号 int          NOT NULL,
    尺寸     nvarchar(20) NOT NULL,
    Kvs      float        NOT NULL,
    最小Kv   float        NOT NULL,
    PRIMARY KEY (阀门类型, 口径序号)
);
INSERT INTO 平衡阀参数 SELECT N'静态平衡阀', 口径序号, 尺寸, Kvs, ROUND(Kvs * 0.1, 2) FROM #口径;

CREATE TABLE 流量控制阀参数 (
    阀门类型 nvarchar(50) NOT NULL,
    口径序号 int          NOT NULL,
    尺寸     nvarchar(20) NOT NULL,
    Kvs      float        NOT NULL,
    PRIMARY KEY (阀门类型, 口径序号)
);
INSERT INTO 流量控制阀参数 SELECT N'自力式流量控制阀', 口径序号, 尺寸, Kvs FROM #口径;

-- 压差单位按列名为 kPa
CREATE TABLE 压差控制阀参数 (
    选项型式                 nvarchar(50) NOT NULL,
    口径序号                 int          NOT NULL,
    尺寸                     nvarchar(20) NOT NULL,
    [流量[t/h]]]             float        NOT NULL,
    [OFFLow工作压差[KPa]]]   float        NOT NULL,
    [OFFLow控制压差[KPa]]]   float        NOT NULL,
    [最大工作压差[KPa]]]     float        NOT NULL,
    [最大控制压差[KPa]]]     float        NOT NULL,
    PRIMARY KEY (选项型式, 口径序号)
);
INSERT INTO 压差控制阀参数 SELECT N'自力式压差控制阀', 口径序号, 尺寸, 流量, 10, 5, 160, 80 FROM #口径;

DROP TABLE #口径;
GO

-- 新建项目窗口的管材列表
CREATE VIEW pipe_material_in_project AS
    SELECT 管材编号 AS PipeName FROM 管材;
GO

-- 管材 20 的口径表（管道属性窗口）：行号 = 口径序号，显示“名称”，第2列存为管道的设定口径
CREATE VIEW [20] AS
    SELECT size_index AS 序号, size_text AS 名称, size_text AS 公称直径, internal_diameter AS 内径
    FROM pipe_size WHERE pipe_style = 20;
GO

-- 按管材编号取口径（设置参数后更新设定口径），第2列为口径文字
CREATE VIEW PipeTable AS
    SELECT pipe_style AS PipeStyleNumber, size_index, size_text, internal_diameter FROM pipe_size;
GO

-- 平衡阀/压差控制阀窗口的型号列表：第0列为型号，Style 列用于显示
CREATE FUNCTION 资源查询不带编号 (@资源 nvarchar(50))
RETURNS TABLE
AS RETURN
    SELECT ValveName, ValveName AS Style FROM BalanceValve WHERE @资源 = N'balanceValve'
    UNION ALL
    SELECT ValveName, ValveName FROM DiffPressureValve WHERE @资源 = N'diffPressureValve';
GO
