-- MES database (MariaDB / MySQL): the tables and procedures the program reads and writes.
-- Re-runnable on an existing database: every object is dropped first.

DROP TABLE IF EXISTS mes_result_stop;
DROP TABLE IF EXISTS mes_result_bad;
DROP TABLE IF EXISTS mes_prod_result;
DROP TABLE IF EXISTS mes_work_seq;
DROP TABLE IF EXISTS mes_work_order;
DROP TABLE IF EXISTS mes_item;
DROP TABLE IF EXISTS mes_sys_user;
DROP TABLE IF EXISTS mes_facility;
DROP TABLE IF EXISTS mes_employee;
DROP TABLE IF EXISTS mes_nonwork;
DROP TABLE IF EXISTS mes_common;
DROP TABLE IF EXISTS mes_line;
DROP TABLE IF EXISTS mes_factory;

CREATE TABLE mes_factory (
    fac_cd VARCHAR(20) NOT NULL PRIMARY KEY,
    fac_nm VARCHAR(100) NOT NULL
);

-- Lines (work centres).
CREATE TABLE mes_line (
    wc_cd  VARCHAR(20) NOT NULL PRIMARY KEY,
    wc_nm  VARCHAR(100) NOT NULL,
    fac_cd VARCHAR(20) NOT NULL
);

-- Common codes by group: cDayNight (shifts, the work orders' dn_bc), cBadCode (defects).
CREATE TABLE mes_common (
    grp_cd VARCHAR(20) NOT NULL,
    com_cd VARCHAR(20) NOT NULL,
    com_nm VARCHAR(100) NOT NULL,
    PRIMARY KEY (grp_cd, com_cd)
);

-- Non-work (stoppage) codes.
CREATE TABLE mes_nonwork (
    stop_cd VARCHAR(20) NOT NULL PRIMARY KEY,
    stop_nm VARCHAR(100) NOT NULL
);

CREATE TABLE mes_employee (
    emp_cd VARCHAR(20) NOT NULL PRIMARY KEY,
    emp_nm VARCHAR(100) NOT NULL
);

-- Facilities (equipment) by line.
CREATE TABLE mes_facility (
    fcl_no VARCHAR(20) NOT NULL PRIMARY KEY,
    fcl_nm VARCHAR(100) NOT NULL,
    wc_cd  VARCHAR(20) NULL
);

-- System users; the login compares the typed password with user_pw.
CREATE TABLE mes_sys_user (
    user_id VARCHAR(30) NOT NULL PRIMARY KEY,
    user_nm VARCHAR(100) NOT NULL,
    user_pw VARCHAR(100) NOT NULL
);

CREATE TABLE mes_item (
    itm_id VARCHAR(30) NOT NULL PRIMARY KEY,
    itm_cd VARCHAR(30) NOT NULL,
    itm_nm VARCHAR(100) NOT NULL
);

-- Work orders; stat_bc: 100 ordered, 200 in production, 300 finished.
CREATE TABLE mes_work_order (
    wo_no   VARCHAR(20) NOT NULL PRIMARY KEY,
    fac_cd  VARCHAR(20) NOT NULL,
    wc_cd   VARCHAR(20) NOT NULL,
    dn_bc   VARCHAR(20) NOT NULL,
    itm_id  VARCHAR(30) NOT NULL,
    wo_qty  INT NOT NULL,
    rem_qty INT NOT NULL,
    prd_qty INT NOT NULL DEFAULT 0,
    plan_dt DATE NOT NULL,
    stat_bc VARCHAR(3) NOT NULL DEFAULT '100',
    KEY ix_work_order_plan (fac_cd, plan_dt)
);

-- Work sequences of an order; the open one has no end_dt.
CREATE TABLE mes_work_seq (
    pw_no    VARCHAR(30) NOT NULL PRIMARY KEY,
    wo_no    VARCHAR(20) NOT NULL,
    start_dt DATETIME NOT NULL,
    end_dt   DATETIME NULL,
    KEY ix_work_seq_wo (wo_no)
);

-- One production result per work sequence; bad_sum_qty and stop_sum_min are the totals of its
-- defect and stoppage lines.
CREATE TABLE mes_prod_result (
    pw_no        VARCHAR(30) NOT NULL PRIMARY KEY,
    pw_grp_no    VARCHAR(30) NULL,
    wrk_dt       DATE NOT NULL,
    wo_no        VARCHAR(20) NOT NULL,
    itm_id       VARCHAR(30) NULL,
    ok_qty       INT NOT NULL,
    bad_qty      INT NOT NULL,
    worker_id    VARCHAR(30) NULL,
    worker_cnt   INT NULL,
    wc_cd        VARCHAR(20) NULL,
    reg_id       VARCHAR(30) NULL,
    reg_dt       DATETIME NOT NULL,
    bad_sum_qty  INT NOT NULL DEFAULT 0,
    stop_sum_min INT NOT NULL DEFAULT 0
);

-- Defect lines of a result; bad_id is the code handed back to the POP database.
CREATE TABLE mes_result_bad (
    bad_id  INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    pw_no   VARCHAR(30) NOT NULL,
    seq     INT NOT NULL,
    bad_cd  VARCHAR(20) NOT NULL,
    bad_qty INT NOT NULL,
    UNIQUE KEY ux_result_bad (pw_no, seq)
);

-- Stoppage lines of a result; stop_id is the code handed back to the POP database.
CREATE TABLE mes_result_stop (
    stop_id  INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    pw_no    VARCHAR(30) NOT NULL,
    seq      INT NOT NULL,
    stop_cd  VARCHAR(20) NOT NULL,
    stop_min INT NULL,
    start_dt DATETIME NULL,
    end_dt   DATETIME NULL,
    UNIQUE KEY ux_result_stop (pw_no, seq)
);

DROP PROCEDURE IF EXISTS mes_product_result_set;
DROP PROCEDURE IF EXISTS mes_real_list;

DELIMITER //

-- Writes the result of a work sequence (called by DBMySQL.CallProcedure with "$" + each
-- XMESPRODUCTRESULT property); a second call for the same sequence overwrites it.
CREATE PROCEDURE mes_product_result_set(
    IN $p_pw_no      VARCHAR(30),
    IN $p_pw_grp_no  VARCHAR(30),
    IN $p_wrk_dt     DATE,
    IN $p_wo_no      VARCHAR(20),
    IN $p_itm_id     VARCHAR(30),
    IN $p_ok_qty     VARCHAR(20),
    IN $p_bad_qty    VARCHAR(20),
    IN $p_worker_id  VARCHAR(30),
    IN $p_worker_cnt INT,
    IN $rl_wc_cd     VARCHAR(20),
    IN $p_reg_id     VARCHAR(30))
BEGIN
    INSERT INTO mes_prod_result (pw_no, pw_grp_no, wrk_dt, wo_no, itm_id, ok_qty, bad_qty,
                                 worker_id, worker_cnt, wc_cd, reg_id, reg_dt)
    VALUES ($p_pw_no, $p_pw_grp_no, $p_wrk_dt, $p_wo_no, $p_itm_id, CAST($p_ok_qty AS SIGNED),
            CAST($p_bad_qty AS SIGNED), $p_worker_id, $p_worker_cnt, $rl_wc_cd, $p_reg_id, NOW())
    ON DUPLICATE KEY UPDATE pw_grp_no = VALUES(pw_grp_no), wrk_dt = VALUES(wrk_dt),
        wo_no = VALUES(wo_no), itm_id = VALUES(itm_id), ok_qty = VALUES(ok_qty),
        bad_qty = VALUES(bad_qty), worker_id = VALUES(worker_id),
        worker_cnt = VALUES(worker_cnt), wc_cd = VALUES(wc_cd), reg_id = VALUES(reg_id),
        reg_dt = VALUES(reg_dt);
END //

-- Monitoring: one row per line running an order (stat_bc 200) whose open work sequence began by
-- the end of $startDate (yyyy-MM-dd); a line with several gets the latest started.
CREATE PROCEDURE mes_real_list(IN $startDate VARCHAR(10))
BEGIN
    SELECT wc_cd, wc_nm, sName, wo_qty, prd_qty, rem_qty, start_dt
    FROM (SELECT l.wc_cd, l.wc_nm, i.itm_nm AS sName, o.wo_qty, o.prd_qty, o.rem_qty,
                 DATE_FORMAT(s.start_dt, '%Y-%m-%d %H:%i:%s') AS start_dt,
                 ROW_NUMBER() OVER (PARTITION BY l.wc_cd ORDER BY s.start_dt DESC) AS rn
          FROM mes_work_order o
          JOIN mes_work_seq s ON s.wo_no = o.wo_no AND s.end_dt IS NULL
          JOIN mes_line l ON l.wc_cd = o.wc_cd
          JOIN mes_item i ON i.itm_id = o.itm_id
          WHERE o.stat_bc = '200'
            AND s.start_dt < DATE_ADD($startDate, INTERVAL 1 DAY)) r
    WHERE rn = 1
    ORDER BY wc_cd;
END //

DELIMITER ;
