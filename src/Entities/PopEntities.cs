/*
 * Plain property bags for the POP procedures. Value-type fields are nullable, so a field left
 * unset stays null and is not sent. This lets one class serve both as a filter and as a full row.
 */
using System;

namespace LANROTIX.Entities
{
    // Rows and parameters of the POP database's procedures: DBMsSQL sends every non-null property
    // as a parameter of the same name and maps result columns back by name.

    public class XPCSYSTEMUSER
    {
        public string SYS_ID { get; set; }
        /// <summary>
        /// Filled from the MES user_pw column by FMyTMs.GetSystemUser.
        /// </summary>
        public string SYS_Cd { get; set; }
        public string SYS_Name { get; set; }
    }

    public class XPCFACTORY
    {
        public string FAC_Cd { get; set; }
        public string FAC_Name { get; set; }
    }

    public class XPCLINE
    {
        public int? LIN_Idx { get; set; }
        /// <summary>
        /// Filled from the MES wc_cd column, the same code that EQU_LinCd holds.
        /// </summary>
        public string LIN_Cd { get; set; }
        public string LIN_Name { get; set; }
    }

    public class XPCEQUIP
    {
        public int? EQU_Idx { get; set; }
        public string EQU_No { get; set; }
        public string EQU_Name { get; set; }
        /// <summary>
        /// The line code that GetEquipInfo filters on.
        /// </summary>
        public string EQU_LinCd { get; set; }
        /// <summary>
        /// The flags are nullable, so an update can leave a flag out by keeping it null.
        /// </summary>
        public bool? EQU_POP { get; set; }
        public bool? EQU_SPC { get; set; }
        public bool? EQU_UseRemote { get; set; }
        public int? EQU_ValueRemote { get; set; }
        public int? EQU_NgCnt { get; set; }
        public int? EQU_Sort { get; set; }
    }

    public class XPCIOT
    {
        public string IOT_Code { get; set; }
        public string IOT_Type { get; set; }
        public string IOT_IP { get; set; }
        public string EQU_No { get; set; }
    }

    public class XPCITEM
    {
        public int? ITM_Idx { get; set; }
        public string ITM_Cd { get; set; }
        public string ITM_Name { get; set; }
    }

    public class XPCCOUNT
    {
        public string DAT_IP { get; set; }
        public string IOT_Code { get; set; }
        public DateTime? DAT_StartDT { get; set; }
        /// <summary>
        /// The name must match the result column, since columns map by name.
        /// </summary>
        public int? count { get; set; }
    }

    public class XPCCOMMON
    {
        /// <summary>
        /// Common-code filter; the non-work codes are stored under cNonWork.
        /// </summary>
        public string COM_Group { get; set; }
        public string COM_Code { get; set; }
        public string COM_CodeName { get; set; }
    }

    public class XPCEMPLOYEE
    {
        public string XEP_Cd { get; set; }
        public string XEP_Name { get; set; }
    }

    public class XPCBAD
    {
        public string XBD_WoNo { get; set; }
        /// <summary>
        /// Together with XBD_WoNo, the key used to read and delete an order's defects.
        /// </summary>
        public string XBD_PwNo { get; set; }
        /// <summary>
        /// Given as yyyy-MM-dd by the kiosk defect page.
        /// </summary>
        public string XBD_Date { get; set; }
        public string XBD_Name { get; set; }
        public string XBD_Bc { get; set; }
        public int? XBD_Qty { get; set; }
        public string XBD_FacCd { get; set; }
        public string XBD_WcCd { get; set; }
        /// <summary>
        /// Set by FromMs.SetBadResult, which links defect rows to an MES defect line.
        /// </summary>
        public string XBD_ResCd { get; set; }
    }

    public class XPCUNOPER
    {
        /// <summary>
        /// Identifies a single stoppage row for SetStopResult.
        /// </summary>
        public int? UOP_SeqCd { get; set; }
        public string UOP_WoNo { get; set; }
        public string UOP_PwNo { get; set; }
        public string UOP_StopCd { get; set; }
        public string UOP_StopCdName { get; set; }
        /// <summary>
        /// Times are kept as text, and the kiosk stoppage page parses them with Convert.ToDateTime.
        /// </summary>
        public string UOP_StartDt { get; set; }
        public string UOP_EndDt { get; set; }
        public string UOP_StopDt { get; set; }
        /// <summary>
        /// Whole minutes, taken from the truncated end-minus-start difference.
        /// </summary>
        public int? UOP_StopMin { get; set; }
        public string UOP_WcCd { get; set; }
        public string UOP_FacCd { get; set; }
        public string UOP_DnBc { get; set; }
        public string UOP_RegID { get; set; }
        public string UOP_ResCd { get; set; }
    }
}
