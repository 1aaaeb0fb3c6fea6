/*
 * Most methods build a row object that holds only the fields their procedure filters or writes on.
 * They hand it, with an eSP code, to the GetProc, SetProc or DelProc method of XProc and return
 * that result unchanged. Since unset properties stay null, the object decides which parameters the
 * procedure receives. The kiosk pages call DelBad or DelStop first and then SetBad or SetStop once
 * per row.
 */
using LANROTIX.LIB;
using System.Collections.Generic;

namespace LANROTIX.Entities
{
    /// <summary>
    /// Reads and writes the POP database (SQL Server), one stored procedure a call through XProc.
    /// </summary>
    public class FromMs
    {
        public List<XPCSYSTEMUSER> GetSysUserInfo(string id)
        {
            return XProc.GetProc(eSP.XPCSYSTEMUSER_GET, new XPCSYSTEMUSER() { SYS_ID = id });
        }

        public List<XPCLINE> GetLineInfo()
        {
            // An empty row sets no filter property, so no filter parameter is sent.
            return XProc.GetProc(eSP.XPCLINE_GET, new XPCLINE());
        }

        public List<XPCCOMMON> GetCommonCd(string group)
        {
            // The group selects one set of common codes, such as the cNonWork codes copied from
            // the MES non-work table.
            return XProc.GetProc(eSP.XPCCOMMON_GET, new XPCCOMMON() { COM_Group = group });
        }

        public List<XPCEQUIP> GetEquipInfo(string lineCd)
        {
            return XProc.GetProc(eSP.XPCEQUIP_GET, new XPCEQUIP() { EQU_LinCd = lineCd });
        }

        public int SetEquipUpdate(XPCEQUIP equip)
        {
            // The whole row is passed, so every property the caller left non-null is written.
            return XProc.SetProc(eSP.XPCEQUIP_SET, equip);
        }

        public List<XPCEMPLOYEE> GetProdPerson()
        {
            return XProc.GetProc(eSP.XPCEMPLOYEE_GET, new XPCEMPLOYEE());
        }

        public List<XPCBAD> GetBadInfo(XPCBAD bad)
        {
            return XProc.GetProc(eSP.XPCBAD_GET, bad);
        }

        public int SetBad(string wo_no, string date, string name, string code, int qty, string fac_cd, string wc_cd, string pw_no)
        {
            // The positional arguments map straight onto the XBD_ fields, and the int quantity
            // becomes a non-null int?, so it is always sent.
            return XProc.SetProc(eSP.XPCBAD_SET, new XPCBAD()
            {
                XBD_WoNo = wo_no,
                XBD_Date = date,
                XBD_Name = name,
                XBD_Bc = code,
                XBD_Qty = qty,
                XBD_FacCd = fac_cd,
                XBD_WcCd = wc_cd,
                XBD_PwNo = pw_no
            });
        }

        public int DelBad(string wo_no, string pw_no)
        {
            // Order number and work sequence together select the rows removed, and they match the
            // filter the kiosk defect page reads with.
            return XProc.DelProc(eSP.XPCBAD_DEL, new XPCBAD() { XBD_WoNo = wo_no, XBD_PwNo = pw_no });
        }

        /// <summary>
        /// Links the order's defect rows of code bc to the MES defect line resCd.
        /// </summary>
        public int SetBadResult(string wo_no, string bc, string resCd, string pw_no)
        {
            return XProc.SetProc(eSP.XPCBAD_RES, new XPCBAD() { XBD_WoNo = wo_no, XBD_Bc = bc, XBD_ResCd = resCd, XBD_PwNo = pw_no });
        }

        public List<XPCUNOPER> GetStop(XPCUNOPER stop)
        {
            return XProc.GetProc(eSP.XPCUNOPER_GET, stop);
        }

        public int SetStop(XPCUNOPER stop)
        {
            return XProc.SetProc(eSP.XPCUNOPER_SET, stop);
        }

        public int DelStop(string wo_no, string pw_no)
        {
            // Uses the same keys as DelBad, on the stoppage rows.
            return XProc.DelProc(eSP.XPCUNOPER_DEL, new XPCUNOPER() { UOP_WoNo = wo_no, UOP_PwNo = pw_no });
        }

        /// <summary>
        /// Links the stoppage row seqCd to the MES stoppage line resCd.
        /// </summary>
        public int SetStopResult(int? seqCd, string resCd, string pw_no, string stopCd)
        {
            return XProc.SetProc(eSP.XPCUNOPER_RES, new XPCUNOPER() { UOP_SeqCd = seqCd, UOP_ResCd = resCd, UOP_PwNo = pw_no, UOP_StopCd = stopCd });
        }
    }
}
