using LANROTIX.LIB;
using System;
using System.Collections.Generic;

namespace LANROTIX.Entities
{
    /// <summary>
    /// Reads and writes the MES database (MySQL protocol) through DBMySQL, and copies its reference
    /// data into the POP database.
    /// </summary>
    public class FMyTMs
    {
        public void GetLineInfo(string fac_cd) { throw new NotImplementedException(); }
        public void GetCommonCode() { throw new NotImplementedException(); }
        public void GetEmployeeInfo() { throw new NotImplementedException(); }
        public void GetFacilityInfo() { throw new NotImplementedException(); }
        public void GetNWorkInfo() { throw new NotImplementedException(); }
        public void GetFactoryInfo() { throw new NotImplementedException(); }
        public void GetSystmeUser() { throw new NotImplementedException(); }
        public List<XMESWORKORDER> GetWorkOrder(string fac_cd, string line, string shift, string from, string to) { throw new NotImplementedException(); }
        public bool SetWorkStart(string wo_no) { throw new NotImplementedException(); }
        public string GetAlreadyWork(string wo_no) { throw new NotImplementedException(); }
        public bool SetWorkCancel(string wo_no, string pw_no) { throw new NotImplementedException(); }
        public bool SetProductResult(XMESPRODUCTRESULT pr) { throw new NotImplementedException(); }
        public bool SetProductResultUpdate(XMESPRODUCTRESULT pr) { throw new NotImplementedException(); }
        public bool SetWorkRemQty(XMESPRODUCTRESULT pr) { throw new NotImplementedException(); }
        public bool SetWorkComplete(string wo_no, string state) { throw new NotImplementedException(); }
        public bool SetWorkCompleteAll(string wo_no) { throw new NotImplementedException(); }
        public bool SetEndWork(string pw_no) { throw new NotImplementedException(); }
        public string SetResultBad(string pw_no, int seq, string bc, int? qty) { throw new NotImplementedException(); }
        public string SetResultStop(string pw_no, int seq, string stopCd, int? stopMin, string from, string to) { throw new NotImplementedException(); }
        public List<XMESREAL> GetRealList() { throw new NotImplementedException(); }
    }
}
