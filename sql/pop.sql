-- POP database (SQL Server 2016 SP1 or later): tables, and one stored procedure per eSP value.
-- Column and parameter names are the property names of LANROTIX.Entities (PopEntities.cs):
-- DBMsSQL sends every non-null property as a parameter of the same name and maps result
-- columns back by name. Every procedure also takes @TotalQuery INT OUTPUT (rows returned or
-- affected) and @sVal VARCHAR(200) OUTPUT ('' on success, the error text on failure), which
-- DBMsSQL reads after every call.
-- The program sends dates as 'yyyy-MM-dd' or 'yyyy-MM-dd HH:mm' text; DATE and DATETIME2
-- read that form the same way whatever the server's DATEFORMAT.

IF OBJECT_ID('XPCSYSTEMUSER') IS NULL
CREATE TABLE XPCSYSTEMUSER (
    SYS_ID          NVARCHAR(50)  NOT NULL PRIMARY KEY,
    SYS_Cd          NVARCHAR(50)  NULL,
    SYS_Name        NVARCHAR(100) NULL
);

IF OBJECT_ID('XPCFACTORY') IS NULL
CREATE TABLE XPCFACTORY (
    FAC_Cd          NVARCHAR(50)  NOT NULL PRIMARY KEY,
    FAC_Name        NVARCHAR(100) NULL
);

IF OBJECT_ID('XPCLINE') IS NULL
CREATE TABLE XPCLINE (
    LIN_Idx         INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LIN_Cd          NVARCHAR(50)  NOT NULL,
    LIN_Name        NVARCHAR(100) NULL
);

IF OBJECT_ID('XPCEQUIP') IS NULL
CREATE TABLE XPCEQUIP (
    EQU_Idx         INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    EQU_No          NVARCHAR(50)  NOT NULL,
    EQU_Name        NVARCHAR(100) NULL,
    EQU_LinCd       NVARCHAR(50)  NULL,
    EQU_POP         BIT           NULL,
    EQU_SPC         BIT           NULL,
    EQU_UseRemote   BIT           NULL,
    EQU_ValueRemote INT           NULL,
    EQU_NgCnt       INT           NULL,
    EQU_Sort        INT           NULL
);

IF OBJECT_ID('XPCIOT') IS NULL
CREATE TABLE XPCIOT (
    IOT_Code        NVARCHAR(50)  NOT NULL PRIMARY KEY,
    IOT_Type        NVARCHAR(50)  NULL,
    IOT_IP          NVARCHAR(50)  NULL,
    EQU_No          NVARCHAR(50)  NULL
);

IF OBJECT_ID('XPCITEM') IS NULL
CREATE TABLE XPCITEM (
    ITM_Idx         INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ITM_Cd          NVARCHAR(50)  NOT NULL,
    ITM_Name        NVARCHAR(100) NULL
);

-- Filled by the IoT devices: one row per reading.
IF OBJECT_ID('XPCDATA') IS NULL
CREATE TABLE XPCDATA (
    DAT_Idx         BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    DAT_IP          NVARCHAR(50)  NULL,
    IOT_Code        NVARCHAR(50)  NULL,
    DAT_Value       NVARCHAR(100) NULL,
    DAT_RegDT       DATETIME      NOT NULL DEFAULT GETDATE()
);

IF OBJECT_ID('XPCCOMMON') IS NULL
CREATE TABLE XPCCOMMON (
    COM_Group       NVARCHAR(50)  NOT NULL,
    COM_Code        NVARCHAR(50)  NOT NULL,
    COM_CodeName    NVARCHAR(100) NULL,
    PRIMARY KEY (COM_Group, COM_Code)
);

IF OBJECT_ID('XPCEMPLOYEE') IS NULL
CREATE TABLE XPCEMPLOYEE (
    XEP_Cd          NVARCHAR(50)  NOT NULL PRIMARY KEY,
    XEP_Name        NVARCHAR(100) NULL
);

IF OBJECT_ID('XPCBAD') IS NULL
CREATE TABLE XPCBAD (
    XBD_WoNo        NVARCHAR(50)  NOT NULL,
    XBD_PwNo        NVARCHAR(50)  NULL,
    XBD_Date        DATE          NULL,
    XBD_Name        NVARCHAR(100) NULL,
    XBD_Bc          NVARCHAR(50)  NULL,
    XBD_Qty         INT           NULL,
    XBD_FacCd       NVARCHAR(50)  NULL,
    XBD_WcCd        NVARCHAR(50)  NULL,
    XBD_ResCd       NVARCHAR(50)  NULL
);

IF OBJECT_ID('XPCUNOPER') IS NULL
CREATE TABLE XPCUNOPER (
    UOP_SeqCd       INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    UOP_WoNo        NVARCHAR(50)  NOT NULL,
    UOP_PwNo        NVARCHAR(50)  NULL,
    UOP_StopCd      NVARCHAR(50)  NULL,
    UOP_StopCdName  NVARCHAR(100) NULL,
    UOP_StartDt     DATETIME2(0)  NULL,
    UOP_EndDt       DATETIME2(0)  NULL,
    UOP_StopDt      DATE          NULL,
    UOP_StopMin     INT           NULL,
    UOP_WcCd        NVARCHAR(50)  NULL,
    UOP_FacCd       NVARCHAR(50)  NULL,
    UOP_DnBc        NVARCHAR(50)  NULL,
    UOP_RegID       NVARCHAR(50)  NULL,
    UOP_ResCd       NVARCHAR(50)  NULL
);
GO

-- ---------------------------------------------------------------- system users (Login)

CREATE OR ALTER PROCEDURE XPCSYSTEMUSER_GET
    @SYS_ID      NVARCHAR(50)  = NULL,
    @SYS_Cd      NVARCHAR(50)  = NULL,
    @SYS_Name    NVARCHAR(100) = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        SELECT SYS_ID, SYS_Cd, SYS_Name
          FROM XPCSYSTEMUSER
         WHERE (@SYS_ID IS NULL OR SYS_ID = @SYS_ID);
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- Copy from MES: upsert by SYS_ID.
CREATE OR ALTER PROCEDURE XPCSYSTEMUSER_SET
    @SYS_ID      NVARCHAR(50)  = NULL,
    @SYS_Cd      NVARCHAR(50)  = NULL,
    @SYS_Name    NVARCHAR(100) = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        UPDATE XPCSYSTEMUSER
           SET SYS_Cd = @SYS_Cd, SYS_Name = @SYS_Name
         WHERE SYS_ID = @SYS_ID;
        SET @TotalQuery = @@ROWCOUNT;
        IF @TotalQuery = 0
        BEGIN
            INSERT INTO XPCSYSTEMUSER (SYS_ID, SYS_Cd, SYS_Name)
            VALUES (@SYS_ID, @SYS_Cd, @SYS_Name);
            SET @TotalQuery = @@ROWCOUNT;
        END
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- ---------------------------------------------------------------- factories

-- Copy from MES: upsert by FAC_Cd.
CREATE OR ALTER PROCEDURE XPCFACTORY_SET
    @FAC_Cd      NVARCHAR(50)  = NULL,
    @FAC_Name    NVARCHAR(100) = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        UPDATE XPCFACTORY SET FAC_Name = @FAC_Name WHERE FAC_Cd = @FAC_Cd;
        SET @TotalQuery = @@ROWCOUNT;
        IF @TotalQuery = 0
        BEGIN
            INSERT INTO XPCFACTORY (FAC_Cd, FAC_Name) VALUES (@FAC_Cd, @FAC_Name);
            SET @TotalQuery = @@ROWCOUNT;
        END
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- ---------------------------------------------------------------- lines

-- LIN_Idx 0 or NULL: every line.
CREATE OR ALTER PROCEDURE XPCLINE_GET
    @LIN_Idx     INT           = NULL,
    @LIN_Cd      NVARCHAR(50)  = NULL,
    @LIN_Name    NVARCHAR(100) = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        SELECT LIN_Idx, LIN_Cd, LIN_Name
          FROM XPCLINE
         WHERE (ISNULL(@LIN_Idx, 0) = 0 OR LIN_Idx = @LIN_Idx)
           AND (@LIN_Cd IS NULL OR LIN_Cd = @LIN_Cd)
         ORDER BY LIN_Cd;
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- Copy from MES: upsert by LIN_Cd (LIN_Idx is the table's own key).
CREATE OR ALTER PROCEDURE XPCLINE_SET
    @LIN_Idx     INT           = NULL,
    @LIN_Cd      NVARCHAR(50)  = NULL,
    @LIN_Name    NVARCHAR(100) = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        UPDATE XPCLINE SET LIN_Name = @LIN_Name WHERE LIN_Cd = @LIN_Cd;
        SET @TotalQuery = @@ROWCOUNT;
        IF @TotalQuery = 0
        BEGIN
            INSERT INTO XPCLINE (LIN_Cd, LIN_Name) VALUES (@LIN_Cd, @LIN_Name);
            SET @TotalQuery = @@ROWCOUNT;
        END
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- ---------------------------------------------------------------- equipment

-- Called with an XPCEQUIP (ucComEquip: the line's equipment) or with an empty XPCIOT
-- (ucComDevice: every equipment number), so it also accepts XPCIOT's properties.
CREATE OR ALTER PROCEDURE XPCEQUIP_GET
    @EQU_Idx         INT           = NULL,
    @EQU_No          NVARCHAR(50)  = NULL,
    @EQU_Name        NVARCHAR(100) = NULL,
    @EQU_LinCd       NVARCHAR(50)  = NULL,
    @EQU_POP         BIT           = NULL,
    @EQU_SPC         BIT           = NULL,
    @EQU_UseRemote   BIT           = NULL,
    @EQU_ValueRemote INT           = NULL,
    @EQU_NgCnt       INT           = NULL,
    @EQU_Sort        INT           = NULL,
    @IOT_Code        NVARCHAR(50)  = NULL,
    @IOT_Type        NVARCHAR(50)  = NULL,
    @IOT_IP          NVARCHAR(50)  = NULL,
    @TotalQuery      INT OUTPUT,
    @sVal            VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        SELECT EQU_Idx, EQU_No, EQU_Name, EQU_LinCd, EQU_POP, EQU_SPC,
               EQU_UseRemote, EQU_ValueRemote, EQU_NgCnt, EQU_Sort
          FROM XPCEQUIP
         WHERE (@EQU_LinCd IS NULL OR EQU_LinCd = @EQU_LinCd)
           AND (@EQU_No IS NULL OR EQU_No = @EQU_No)
         ORDER BY EQU_Sort, EQU_No;
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- Upsert by EQU_No: the MES copy sends EQU_No, EQU_Name and EQU_LinCd, ucComEquip sends
-- EQU_No and the settings columns; only the columns sent are changed.
CREATE OR ALTER PROCEDURE XPCEQUIP_SET
    @EQU_Idx         INT           = NULL,
    @EQU_No          NVARCHAR(50)  = NULL,
    @EQU_Name        NVARCHAR(100) = NULL,
    @EQU_LinCd       NVARCHAR(50)  = NULL,
    @EQU_POP         BIT           = NULL,
    @EQU_SPC         BIT           = NULL,
    @EQU_UseRemote   BIT           = NULL,
    @EQU_ValueRemote INT           = NULL,
    @EQU_NgCnt       INT           = NULL,
    @EQU_Sort        INT           = NULL,
    @TotalQuery      INT OUTPUT,
    @sVal            VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        UPDATE XPCEQUIP
           SET EQU_Name        = ISNULL(@EQU_Name, EQU_Name),
               EQU_LinCd       = ISNULL(@EQU_LinCd, EQU_LinCd),
               EQU_POP         = ISNULL(@EQU_POP, EQU_POP),
               EQU_SPC         = ISNULL(@EQU_SPC, EQU_SPC),
               EQU_UseRemote   = ISNULL(@EQU_UseRemote, EQU_UseRemote),
               EQU_ValueRemote = ISNULL(@EQU_ValueRemote, EQU_ValueRemote),
               EQU_NgCnt       = ISNULL(@EQU_NgCnt, EQU_NgCnt),
               EQU_Sort        = ISNULL(@EQU_Sort, EQU_Sort)
         WHERE EQU_No = @EQU_No;
        SET @TotalQuery = @@ROWCOUNT;
        IF @TotalQuery = 0
        BEGIN
            INSERT INTO XPCEQUIP (EQU_No, EQU_Name, EQU_LinCd, EQU_POP, EQU_SPC,
                                  EQU_UseRemote, EQU_ValueRemote, EQU_NgCnt, EQU_Sort)
            VALUES (@EQU_No, @EQU_Name, @EQU_LinCd, @EQU_POP, @EQU_SPC,
                    @EQU_UseRemote, @EQU_ValueRemote, @EQU_NgCnt, @EQU_Sort);
            SET @TotalQuery = @@ROWCOUNT;
        END
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- ---------------------------------------------------------------- IoT devices

CREATE OR ALTER PROCEDURE XPCIOT_GET
    @IOT_Code    NVARCHAR(50) = NULL,
    @IOT_Type    NVARCHAR(50) = NULL,
    @IOT_IP      NVARCHAR(50) = NULL,
    @EQU_No      NVARCHAR(50) = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        SELECT IOT_Code, IOT_Type, IOT_IP, EQU_No
          FROM XPCIOT
         WHERE (@IOT_Code IS NULL OR IOT_Code = @IOT_Code)
           AND (@IOT_Type IS NULL OR IOT_Type = @IOT_Type)
           AND (@EQU_No IS NULL OR EQU_No = @EQU_No)
         ORDER BY IOT_Code;
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- Upsert by IOT_Code.
CREATE OR ALTER PROCEDURE XPCIOT_SET
    @IOT_Code    NVARCHAR(50) = NULL,
    @IOT_Type    NVARCHAR(50) = NULL,
    @IOT_IP      NVARCHAR(50) = NULL,
    @EQU_No      NVARCHAR(50) = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        UPDATE XPCIOT
           SET IOT_Type = @IOT_Type, IOT_IP = @IOT_IP, EQU_No = @EQU_No
         WHERE IOT_Code = @IOT_Code;
        SET @TotalQuery = @@ROWCOUNT;
        IF @TotalQuery = 0
        BEGIN
            INSERT INTO XPCIOT (IOT_Code, IOT_Type, IOT_IP, EQU_No)
            VALUES (@IOT_Code, @IOT_Type, @IOT_IP, @EQU_No);
            SET @TotalQuery = @@ROWCOUNT;
        END
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- Deletes the device IOT_Code; without IOT_Code deletes every device (ucComDevice's save
-- clears the table before writing the grid's rows again).
CREATE OR ALTER PROCEDURE XPCIOT_DEL
    @IOT_Code    NVARCHAR(50) = NULL,
    @IOT_Type    NVARCHAR(50) = NULL,
    @IOT_IP      NVARCHAR(50) = NULL,
    @EQU_No      NVARCHAR(50) = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        DELETE FROM XPCIOT
         WHERE (@IOT_Code IS NULL OR IOT_Code = @IOT_Code);
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- ---------------------------------------------------------------- items

-- ITM_Idx 0 or NULL: every item.
CREATE OR ALTER PROCEDURE XPCITEM_GET
    @ITM_Idx     INT           = NULL,
    @ITM_Cd      NVARCHAR(50)  = NULL,
    @ITM_Name    NVARCHAR(100) = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        SELECT ITM_Idx, ITM_Cd, ITM_Name
          FROM XPCITEM
         WHERE (ISNULL(@ITM_Idx, 0) = 0 OR ITM_Idx = @ITM_Idx)
           AND (@ITM_Cd IS NULL OR ITM_Cd = @ITM_Cd)
         ORDER BY ITM_Cd;
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- ---------------------------------------------------------------- IoT counts

-- One row: the readings of IOT_Code since DAT_StartDT. @DAT_IP and @count are accepted and not
-- used.
CREATE OR ALTER PROCEDURE XPCDATA_GET
    @DAT_IP      NVARCHAR(50) = NULL,
    @IOT_Code    NVARCHAR(50) = NULL,
    @DAT_StartDT DATETIME     = NULL,
    @count       INT          = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        SELECT COUNT(*) AS [count]
          FROM XPCDATA
         WHERE IOT_Code = @IOT_Code
           AND DAT_RegDT >= @DAT_StartDT;
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- ---------------------------------------------------------------- common codes

CREATE OR ALTER PROCEDURE XPCCOMMON_GET
    @COM_Group    NVARCHAR(50)  = NULL,
    @COM_Code     NVARCHAR(50)  = NULL,
    @COM_CodeName NVARCHAR(100) = NULL,
    @TotalQuery   INT OUTPUT,
    @sVal         VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        SELECT COM_Group, COM_Code, COM_CodeName
          FROM XPCCOMMON
         WHERE (@COM_Group IS NULL OR COM_Group = @COM_Group)
           AND (@COM_Code IS NULL OR COM_Code = @COM_Code)
         ORDER BY COM_Group, COM_Code;
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- Copy from MES: upsert by COM_Group and COM_Code.
CREATE OR ALTER PROCEDURE XPCCOMMON_SET
    @COM_Group    NVARCHAR(50)  = NULL,
    @COM_Code     NVARCHAR(50)  = NULL,
    @COM_CodeName NVARCHAR(100) = NULL,
    @TotalQuery   INT OUTPUT,
    @sVal         VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        UPDATE XPCCOMMON
           SET COM_CodeName = @COM_CodeName
         WHERE COM_Group = @COM_Group AND COM_Code = @COM_Code;
        SET @TotalQuery = @@ROWCOUNT;
        IF @TotalQuery = 0
        BEGIN
            INSERT INTO XPCCOMMON (COM_Group, COM_Code, COM_CodeName)
            VALUES (@COM_Group, @COM_Code, @COM_CodeName);
            SET @TotalQuery = @@ROWCOUNT;
        END
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- ---------------------------------------------------------------- employees

CREATE OR ALTER PROCEDURE XPCEMPLOYEE_GET
    @XEP_Cd      NVARCHAR(50)  = NULL,
    @XEP_Name    NVARCHAR(100) = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        SELECT XEP_Cd, XEP_Name
          FROM XPCEMPLOYEE
         ORDER BY XEP_Name;
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- Copy from MES: upsert by XEP_Cd.
CREATE OR ALTER PROCEDURE XPCEMPLOYEE_SET
    @XEP_Cd      NVARCHAR(50)  = NULL,
    @XEP_Name    NVARCHAR(100) = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        UPDATE XPCEMPLOYEE SET XEP_Name = @XEP_Name WHERE XEP_Cd = @XEP_Cd;
        SET @TotalQuery = @@ROWCOUNT;
        IF @TotalQuery = 0
        BEGIN
            INSERT INTO XPCEMPLOYEE (XEP_Cd, XEP_Name) VALUES (@XEP_Cd, @XEP_Name);
            SET @TotalQuery = @@ROWCOUNT;
        END
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- ---------------------------------------------------------------- defects

CREATE OR ALTER PROCEDURE XPCBAD_GET
    @XBD_WoNo    NVARCHAR(50)  = NULL,
    @XBD_PwNo    NVARCHAR(50)  = NULL,
    @XBD_Date    DATE          = NULL,
    @XBD_Name    NVARCHAR(100) = NULL,
    @XBD_Bc      NVARCHAR(50)  = NULL,
    @XBD_Qty     INT           = NULL,
    @XBD_FacCd   NVARCHAR(50)  = NULL,
    @XBD_WcCd    NVARCHAR(50)  = NULL,
    @XBD_ResCd   NVARCHAR(50)  = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        SELECT XBD_WoNo, XBD_PwNo, XBD_Date, XBD_Name, XBD_Bc, XBD_Qty,
               XBD_FacCd, XBD_WcCd, XBD_ResCd
          FROM XPCBAD
         WHERE (@XBD_WoNo IS NULL OR XBD_WoNo = @XBD_WoNo)
           AND (@XBD_PwNo IS NULL OR XBD_PwNo = @XBD_PwNo);
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

CREATE OR ALTER PROCEDURE XPCBAD_SET
    @XBD_WoNo    NVARCHAR(50)  = NULL,
    @XBD_PwNo    NVARCHAR(50)  = NULL,
    @XBD_Date    DATE          = NULL,
    @XBD_Name    NVARCHAR(100) = NULL,
    @XBD_Bc      NVARCHAR(50)  = NULL,
    @XBD_Qty     INT           = NULL,
    @XBD_FacCd   NVARCHAR(50)  = NULL,
    @XBD_WcCd    NVARCHAR(50)  = NULL,
    @XBD_ResCd   NVARCHAR(50)  = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        INSERT INTO XPCBAD (XBD_WoNo, XBD_PwNo, XBD_Date, XBD_Name, XBD_Bc, XBD_Qty,
                            XBD_FacCd, XBD_WcCd, XBD_ResCd)
        VALUES (@XBD_WoNo, @XBD_PwNo, @XBD_Date, @XBD_Name, @XBD_Bc, @XBD_Qty,
                @XBD_FacCd, @XBD_WcCd, @XBD_ResCd);
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- Deletes the order's defect rows (of XBD_PwNo when given).
CREATE OR ALTER PROCEDURE XPCBAD_DEL
    @XBD_WoNo    NVARCHAR(50)  = NULL,
    @XBD_PwNo    NVARCHAR(50)  = NULL,
    @XBD_Date    DATE          = NULL,
    @XBD_Name    NVARCHAR(100) = NULL,
    @XBD_Bc      NVARCHAR(50)  = NULL,
    @XBD_Qty     INT           = NULL,
    @XBD_FacCd   NVARCHAR(50)  = NULL,
    @XBD_WcCd    NVARCHAR(50)  = NULL,
    @XBD_ResCd   NVARCHAR(50)  = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        DELETE FROM XPCBAD
         WHERE XBD_WoNo = @XBD_WoNo
           AND (@XBD_PwNo IS NULL OR XBD_PwNo = @XBD_PwNo);
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- Links the order's defect rows of code XBD_Bc to the MES defect line XBD_ResCd.
CREATE OR ALTER PROCEDURE XPCBAD_RES
    @XBD_WoNo    NVARCHAR(50)  = NULL,
    @XBD_PwNo    NVARCHAR(50)  = NULL,
    @XBD_Date    DATE          = NULL,
    @XBD_Name    NVARCHAR(100) = NULL,
    @XBD_Bc      NVARCHAR(50)  = NULL,
    @XBD_Qty     INT           = NULL,
    @XBD_FacCd   NVARCHAR(50)  = NULL,
    @XBD_WcCd    NVARCHAR(50)  = NULL,
    @XBD_ResCd   NVARCHAR(50)  = NULL,
    @TotalQuery  INT OUTPUT,
    @sVal        VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        UPDATE XPCBAD
           SET XBD_ResCd = @XBD_ResCd
         WHERE XBD_WoNo = @XBD_WoNo
           AND (@XBD_PwNo IS NULL OR XBD_PwNo = @XBD_PwNo)
           AND XBD_Bc = @XBD_Bc;
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- ---------------------------------------------------------------- stoppages

CREATE OR ALTER PROCEDURE XPCUNOPER_GET
    @UOP_SeqCd      INT           = NULL,
    @UOP_WoNo       NVARCHAR(50)  = NULL,
    @UOP_PwNo       NVARCHAR(50)  = NULL,
    @UOP_StopCd     NVARCHAR(50)  = NULL,
    @UOP_StopCdName NVARCHAR(100) = NULL,
    @UOP_StartDt    DATETIME2(0)  = NULL,
    @UOP_EndDt      DATETIME2(0)  = NULL,
    @UOP_StopDt     DATE          = NULL,
    @UOP_StopMin    INT           = NULL,
    @UOP_WcCd       NVARCHAR(50)  = NULL,
    @UOP_FacCd      NVARCHAR(50)  = NULL,
    @UOP_DnBc       NVARCHAR(50)  = NULL,
    @UOP_RegID      NVARCHAR(50)  = NULL,
    @UOP_ResCd      NVARCHAR(50)  = NULL,
    @TotalQuery     INT OUTPUT,
    @sVal           VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        SELECT UOP_SeqCd, UOP_WoNo, UOP_PwNo, UOP_StopCd, UOP_StopCdName, UOP_StartDt,
               UOP_EndDt, UOP_StopDt, UOP_StopMin, UOP_WcCd, UOP_FacCd, UOP_DnBc,
               UOP_RegID, UOP_ResCd
          FROM XPCUNOPER
         WHERE (@UOP_WoNo IS NULL OR UOP_WoNo = @UOP_WoNo)
           AND (@UOP_PwNo IS NULL OR UOP_PwNo = @UOP_PwNo)
         ORDER BY UOP_SeqCd;
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

CREATE OR ALTER PROCEDURE XPCUNOPER_SET
    @UOP_SeqCd      INT           = NULL,
    @UOP_WoNo       NVARCHAR(50)  = NULL,
    @UOP_PwNo       NVARCHAR(50)  = NULL,
    @UOP_StopCd     NVARCHAR(50)  = NULL,
    @UOP_StopCdName NVARCHAR(100) = NULL,
    @UOP_StartDt    DATETIME2(0)  = NULL,
    @UOP_EndDt      DATETIME2(0)  = NULL,
    @UOP_StopDt     DATE          = NULL,
    @UOP_StopMin    INT           = NULL,
    @UOP_WcCd       NVARCHAR(50)  = NULL,
    @UOP_FacCd      NVARCHAR(50)  = NULL,
    @UOP_DnBc       NVARCHAR(50)  = NULL,
    @UOP_RegID      NVARCHAR(50)  = NULL,
    @UOP_ResCd      NVARCHAR(50)  = NULL,
    @TotalQuery     INT OUTPUT,
    @sVal           VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        INSERT INTO XPCUNOPER (UOP_WoNo, UOP_PwNo, UOP_StopCd, UOP_StopCdName, UOP_StartDt,
                               UOP_EndDt, UOP_StopDt, UOP_StopMin, UOP_WcCd, UOP_FacCd,
                               UOP_DnBc, UOP_RegID, UOP_ResCd)
        VALUES (@UOP_WoNo, @UOP_PwNo, @UOP_StopCd, @UOP_StopCdName, @UOP_StartDt,
                @UOP_EndDt, @UOP_StopDt, @UOP_StopMin, @UOP_WcCd, @UOP_FacCd,
                @UOP_DnBc, @UOP_RegID, @UOP_ResCd);
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- Deletes the order's stoppage rows (of UOP_PwNo when given).
CREATE OR ALTER PROCEDURE XPCUNOPER_DEL
    @UOP_SeqCd      INT           = NULL,
    @UOP_WoNo       NVARCHAR(50)  = NULL,
    @UOP_PwNo       NVARCHAR(50)  = NULL,
    @UOP_StopCd     NVARCHAR(50)  = NULL,
    @UOP_StopCdName NVARCHAR(100) = NULL,
    @UOP_StartDt    DATETIME2(0)  = NULL,
    @UOP_EndDt      DATETIME2(0)  = NULL,
    @UOP_StopDt     DATE          = NULL,
    @UOP_StopMin    INT           = NULL,
    @UOP_WcCd       NVARCHAR(50)  = NULL,
    @UOP_FacCd      NVARCHAR(50)  = NULL,
    @UOP_DnBc       NVARCHAR(50)  = NULL,
    @UOP_RegID      NVARCHAR(50)  = NULL,
    @UOP_ResCd      NVARCHAR(50)  = NULL,
    @TotalQuery     INT OUTPUT,
    @sVal           VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        DELETE FROM XPCUNOPER
         WHERE UOP_WoNo = @UOP_WoNo
           AND (@UOP_PwNo IS NULL OR UOP_PwNo = @UOP_PwNo);
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO

-- Links the stoppage row UOP_SeqCd to the MES stoppage line UOP_ResCd.
CREATE OR ALTER PROCEDURE XPCUNOPER_RES
    @UOP_SeqCd      INT           = NULL,
    @UOP_WoNo       NVARCHAR(50)  = NULL,
    @UOP_PwNo       NVARCHAR(50)  = NULL,
    @UOP_StopCd     NVARCHAR(50)  = NULL,
    @UOP_StopCdName NVARCHAR(100) = NULL,
    @UOP_StartDt    DATETIME2(0)  = NULL,
    @UOP_EndDt      DATETIME2(0)  = NULL,
    @UOP_StopDt     DATE          = NULL,
    @UOP_StopMin    INT           = NULL,
    @UOP_WcCd       NVARCHAR(50)  = NULL,
    @UOP_FacCd      NVARCHAR(50)  = NULL,
    @UOP_DnBc       NVARCHAR(50)  = NULL,
    @UOP_RegID      NVARCHAR(50)  = NULL,
    @UOP_ResCd      NVARCHAR(50)  = NULL,
    @TotalQuery     INT OUTPUT,
    @sVal           VARCHAR(200) OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    BEGIN TRY
        UPDATE XPCUNOPER SET UOP_ResCd = @UOP_ResCd WHERE UOP_SeqCd = @UOP_SeqCd;
        SET @TotalQuery = @@ROWCOUNT;
        SET @sVal = '';
    END TRY
    BEGIN CATCH
        SET @TotalQuery = 0;
        SET @sVal = ERROR_MESSAGE();
    END CATCH
END
GO
