using LANROTIX.LIB;
using System;
using System.Collections.Generic;
using System.Data;

namespace LANROTIX.Entities
{
    /// <summary>
    /// Reads and writes the MES database (MySQL protocol) through DBMySQL, and copies its reference
    /// data into the POP database. Its MES queries show no dialog: on failure they return null /
    /// false / "" and DBMySQL.mGetLastError holds the error; XProc and DBMySQL's procedure calls
    /// show their own.
    /// </summary>
    public class FMyTMs
    {
        /// <summary>
        /// The MES procedure that SetProductResult calls; its parameters are "$" + each
        /// XMESPRODUCTRESULT property name.
        /// </summary>
        public const string ProductResultProc = "mes_product_result_set";
        private const string RealListProc = "mes_real_list";

        // Reads MES rows whose column aliases are T's property names and writes each through sp;
        // the first row that fails (XProc has shown why) ends the copy.
        private static void Copy<T>(string qry, eSP sp, object args = null)
        {
            List<T> list = DBMySQL.mGetList<T>(qry, args);
            if (list == null) { return; }
            foreach (T row in list)
            {
                if (XProc.SetProc(sp, row) == 0) { return; }
            }
        }

        #region 기준정보 (MES -> POP)
        public void GetLineInfo(string fac_cd)
        {
            Copy<XPCLINE>("SELECT wc_cd AS LIN_Cd, wc_nm AS LIN_Name FROM mes_line WHERE fac_cd = @fac_cd",
                          eSP.XPCLINE_SET, new { fac_cd });
        }

        public void GetCommonCode()
        {
            Copy<XPCCOMMON>("SELECT grp_cd AS COM_Group, com_cd AS COM_Code, com_nm AS COM_CodeName FROM mes_common",
                            eSP.XPCCOMMON_SET);
        }

        public void GetEmployeeInfo()
        {
            Copy<XPCEMPLOYEE>("SELECT emp_cd AS XEP_Cd, emp_nm AS XEP_Name FROM mes_employee", eSP.XPCEMPLOYEE_SET);
        }

        public void GetFacilityInfo()
        {
            Copy<XPCEQUIP>("SELECT fcl_no AS EQU_No, fcl_nm AS EQU_Name, wc_cd AS EQU_LinCd FROM mes_facility",
                           eSP.XPCEQUIP_SET);
        }

        /// <summary>
        /// The non-work codes become the "cNonWork" common codes that ucUnoperItem reads.
        /// </summary>
        public void GetNWorkInfo()
        {
            Copy<XPCCOMMON>("SELECT 'cNonWork' AS COM_Group, stop_cd AS COM_Code, stop_nm AS COM_CodeName FROM mes_nonwork",
                            eSP.XPCCOMMON_SET);
        }

        public void GetFactoryInfo()
        {
            Copy<XPCFACTORY>("SELECT fac_cd AS FAC_Cd, fac_nm AS FAC_Name FROM mes_factory", eSP.XPCFACTORY_SET);
        }

        public void GetSystemUser()
        {
            Copy<XPCSYSTEMUSER>("SELECT user_id AS SYS_ID, user_pw AS SYS_Cd, user_nm AS SYS_Name FROM mes_sys_user",
                                eSP.XPCSYSTEMUSER_SET);
        }
        #endregion

        #region 작업지시
        /// <summary>
        /// Orders of the factory planned from..to (yyyy-MM-dd, inclusive); an empty line or shift
        /// means all. sSDt and sPwNo come from the order's open work sequence, if any.
        /// </summary>
        public List<XMESWORKORDER> GetWorkOrder(string fac_cd, string line, string shift, string from, string to)
        {
            return DBMySQL.mGetList<XMESWORKORDER>(@"
SELECT o.wo_no, o.fac_cd, o.wc_cd, o.dn_bc, o.itm_id, i.itm_cd AS sItmCode, i.itm_nm AS sItmName,
       o.wo_qty, o.rem_qty, DATE_FORMAT(s.start_dt, '%Y-%m-%d %H:%i:%s') AS sSDt, s.pw_no AS sPwNo, o.stat_bc
FROM mes_work_order o
LEFT JOIN mes_item i ON i.itm_id = o.itm_id
LEFT JOIN mes_work_seq s ON s.wo_no = o.wo_no AND s.end_dt IS NULL
WHERE o.fac_cd = @fac_cd AND o.plan_dt BETWEEN @from AND @to
  AND (@line = '' OR o.wc_cd = @line) AND (@shift = '' OR o.dn_bc = @shift)
ORDER BY o.plan_dt, o.wo_no", new { fac_cd, line, shift, from, to });
        }

        /// <summary>
        /// Opens a new work sequence (pw_no = wo_no-n) and puts the order in production, in one
        /// transaction.
        /// </summary>
        public bool SetWorkStart(string wo_no)
        {
            return DBMySQL.mDML(@"
INSERT INTO mes_work_seq (pw_no, wo_no, start_dt)
SELECT CONCAT(@wo_no, '-', COUNT(*) + 1), @wo_no, NOW() FROM mes_work_seq WHERE wo_no = @wo_no;
UPDATE mes_work_order SET stat_bc = '200' WHERE wo_no = @wo_no;", true, "", new { wo_no }) != null;
        }

        /// <summary>
        /// The order's stat_bc, or null when the order is not found or the query fails.
        /// </summary>
        public string GetAlreadyWork(string wo_no)
        {
            return DBMySQL.mScalar("SELECT stat_bc FROM mes_work_order WHERE wo_no = @wo_no", new { wo_no }) as string;
        }

        public bool SetWorkCancel(string wo_no, string pw_no)
        {
            return DBMySQL.mDML(@"
DELETE FROM mes_work_seq WHERE wo_no = @wo_no AND pw_no = @pw_no;
UPDATE mes_work_order SET stat_bc = '100' WHERE wo_no = @wo_no;", true, "", new { wo_no, pw_no }) != null;
        }
        #endregion

        #region 실적
        public bool SetProductResult(XMESPRODUCTRESULT pr)
        {
            return DBMySQL.CallProcedure(ProductResultProc, pr);
        }

        /// <summary>
        /// Writes the totals of the result's defect and stoppage lines into its result row.
        /// </summary>
        public bool SetProductResultUpdate(XMESPRODUCTRESULT pr)
        {
            return DBMySQL.mDML(@"
UPDATE mes_prod_result
SET bad_sum_qty = (SELECT IFNULL(SUM(bad_qty), 0) FROM mes_result_bad WHERE pw_no = @pw_no),
    stop_sum_min = (SELECT IFNULL(SUM(stop_min), 0) FROM mes_result_stop WHERE pw_no = @pw_no)
WHERE pw_no = @pw_no", args: new { pw_no = pr.p_pw_no }) != null;
        }

        /// <summary>
        /// Takes the OK quantity off the order's remaining quantity (not below 0) and adds it to
        /// the produced quantity.
        /// </summary>
        public bool SetWorkRemQty(XMESPRODUCTRESULT pr)
        {
            return DBMySQL.mDML(@"
UPDATE mes_work_order
SET rem_qty = GREATEST(rem_qty - CAST(@ok_qty AS SIGNED), 0), prd_qty = prd_qty + CAST(@ok_qty AS SIGNED)
WHERE wo_no = @wo_no", args: new { ok_qty = pr.p_ok_qty, wo_no = pr.p_wo_no }) != null;
        }

        public bool SetWorkComplete(string wo_no, string state)
        {
            return DBMySQL.mDML("UPDATE mes_work_order SET stat_bc = @state WHERE wo_no = @wo_no", args: new { wo_no, state }) != null;
        }

        public bool SetWorkCompleteAll(string wo_no)
        {
            return SetWorkComplete(wo_no, "300");
        }

        public bool SetEndWork(string pw_no)
        {
            return DBMySQL.mDML("UPDATE mes_work_seq SET end_dt = NOW() WHERE pw_no = @pw_no", args: new { pw_no }) != null;
        }

        /// <summary>
        /// Writes defect line seq of the result (again for a repeated save) and returns its bad_id
        /// as text, or "" when nothing was written.
        /// </summary>
        public string SetResultBad(string pw_no, int seq, string bc, int? qty)
        {
            return Convert.ToString(DBMySQL.mScalar(@"
INSERT INTO mes_result_bad (pw_no, seq, bad_cd, bad_qty) VALUES (@pw_no, @seq, @bc, @qty)
ON DUPLICATE KEY UPDATE bad_id = LAST_INSERT_ID(bad_id), bad_cd = VALUES(bad_cd), bad_qty = VALUES(bad_qty);
SELECT LAST_INSERT_ID();", new { pw_no, seq, bc, qty }));
        }

        /// <summary>
        /// Writes stoppage line seq of the result (from/to as yyyy-MM-dd HH:mm) and returns its
        /// stop_id as text, or "" when nothing was written.
        /// </summary>
        public string SetResultStop(string pw_no, int seq, string stopCd, int? stopMin, string from, string to)
        {
            return Convert.ToString(DBMySQL.mScalar(@"
INSERT INTO mes_result_stop (pw_no, seq, stop_cd, stop_min, start_dt, end_dt) VALUES (@pw_no, @seq, @stopCd, @stopMin, @from, @to)
ON DUPLICATE KEY UPDATE stop_id = LAST_INSERT_ID(stop_id), stop_cd = VALUES(stop_cd), stop_min = VALUES(stop_min),
    start_dt = VALUES(start_dt), end_dt = VALUES(end_dt);
SELECT LAST_INSERT_ID();", new { pw_no, seq, stopCd, stopMin, from, to }));
        }
        #endregion

        /// <summary>
        /// The lines running an order today, for the monitoring screen; null when the procedure
        /// gives no table.
        /// </summary>
        public List<XMESREAL> GetRealList()
        {
            DataTable dt = DBMySQL.CallProcedureCount(RealListProc, new { startDate = DateTime.Now.ToString("yyyy-MM-dd") });
            return dt == null ? null : DBMySQL.mDT2List<XMESREAL>(dt);
        }
    }
}
