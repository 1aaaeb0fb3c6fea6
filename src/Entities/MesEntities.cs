namespace LANROTIX.Entities
{
    // Rows and procedure parameters of the MES database: DBMySQL maps result columns to properties
    // by name, and CallProcedure sends every non-null property as "$" + its name.

    public class XMESWORKORDER
    {
        public string wo_no { get; set; }
        public string fac_cd { get; set; }
        public string wc_cd { get; set; }
        public string dn_bc { get; set; }
        public string itm_id { get; set; }
        public string sItmCode { get; set; }
        public string sItmName { get; set; }
        public int? wo_qty { get; set; }
        public int? rem_qty { get; set; }
        public string sSDt { get; set; }
        public string sPwNo { get; set; }
        public string stat_bc { get; set; }
    }

    public class XMESPRODUCTRESULT
    {
        public string p_pw_no { get; set; }
        public string p_pw_grp_no { get; set; }
        public string p_wrk_dt { get; set; }
        public string p_wo_no { get; set; }
        public string p_itm_id { get; set; }
        public string p_ok_qty { get; set; }
        public string p_bad_qty { get; set; }
        public string p_worker_id { get; set; }
        public int? p_worker_cnt { get; set; }
        public string rl_wc_cd { get; set; }
        public string p_reg_id { get; set; }
    }

    /// <summary>
    /// One line's running order on the monitoring screen.
    /// </summary>
    public class XMESREAL
    {
        public string wc_cd { get; set; }
        public string wc_nm { get; set; }
        public string sName { get; set; }
        public int? wo_qty { get; set; }
        public int? prd_qty { get; set; }
        public int? rem_qty { get; set; }
        public string start_dt { get; set; }
    }
}
