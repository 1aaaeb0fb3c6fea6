/*
 * Runs FMyTMs' work-order operations against a local MySQL MES database. MesDb points DBMySQL at
 * that database for each test and restores the old connection string on dispose. Each test makes
 * its rows under a fresh random key and deletes everything under that key in a finally block, so
 * runs do not see each other's data. The tests cover search filters, starting and cancelling an
 * order, the saves at the end of a job, and the monitoring and result procedures.
 */
using LANROTIX.Entities;
using LANROTIX.LIB;
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace LANROTIX.Tests
{
    /// <summary>
    /// Points DBMySQL at the local MES database for one test and restores its connection string
    /// after. Classes that use it share one collection, as DBMySQL's state is static.
    /// </summary>
    public abstract class MesDb : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the string from before
        /// the test and Dispose can put it back.
        /// </summary>
        private readonly string _saved = DBMySQL._mConString;

        protected MesDb()
        {
            DBMySQL.setConnectString("127.0.0.1", "3306", "lanrotix", "lanrotix", "LANROTIX");
        }

        public void Dispose()
        {
            DBMySQL._mConString = _saved;
        }

        protected static string NewKey()
        {
            // Gives a 9-character key such as T3f2a9c1b; order numbers built from it, such as
            // T3f2a9c1b-1, start with it, which is what Remove's LIKE patterns match.
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }

    [Collection("MES database")]
    public class MesWorkOrderTests : MesDb
    {
        private readonly FMyTMs _fm = new FMyTMs();

        /// <summary>
        /// Each order is for 10 with 10 remaining; mDML gives null on failure, so a failed insert
        /// fails the test here.
        /// </summary>
        private static void Order(string wo_no, string fac_cd, string wc_cd, string dn_bc, string plan_dt, string itm_id = "")
        {
            Assert.NotNull(DBMySQL.mDML(@"INSERT INTO mes_work_order (wo_no, fac_cd, wc_cd, dn_bc, itm_id, wo_qty, rem_qty, plan_dt)
VALUES (@wo_no, @fac_cd, @wc_cd, @dn_bc, @itm_id, 10, 10, @plan_dt)", args: new { wo_no, fac_cd, wc_cd, dn_bc, itm_id, plan_dt }));
        }

        private static void Remove(string k)
        {
            // Items and lines are deleted by exact key, and order, sequence and result rows by key
            // prefix, since their numbers are the key plus a suffix.
            DBMySQL.mDML(@"DELETE FROM mes_work_seq WHERE wo_no LIKE CONCAT(@k, '%');
DELETE FROM mes_work_order WHERE wo_no LIKE CONCAT(@k, '%');
DELETE FROM mes_item WHERE itm_id = @k;
DELETE FROM mes_line WHERE wc_cd = @k;
DELETE FROM mes_prod_result WHERE pw_no LIKE CONCAT(@k, '%');
DELETE FROM mes_result_bad WHERE pw_no LIKE CONCAT(@k, '%');
DELETE FROM mes_result_stop WHERE pw_no LIKE CONCAT(@k, '%');", args: new { k });
        }

        private string[] Search(string fac_cd, string line, string shift)
        {
            // The window is 2024-03-01 to 2024-03-02, and both ends count, as order 2 on the later
            // date is found.
            return _fm.GetWorkOrder(fac_cd, line, shift, "2024-03-01", "2024-03-02").Select(o => o.wo_no).ToArray();
        }

        [Fact]
        public void GetWorkOrder_AppliesFactoryLineShiftAndDateRange()
        {
            string k = NewKey();
            try
            {
                // Orders 1 and 2 match every filter; orders 3 to 7 each differ in exactly one:
                // factory, line, shift, or a plan date just before or after the window.
                Order(k + "-1", k, "L1", "D", "2024-03-01");
                Order(k + "-2", k, "L1", "D", "2024-03-02");
                Order(k + "-3", k + "X", "L1", "D", "2024-03-02");
                Order(k + "-4", k, "L2", "D", "2024-03-02");
                Order(k + "-5", k, "L1", "N", "2024-03-02");
                Order(k + "-6", k, "L1", "D", "2024-02-29");
                Order(k + "-7", k, "L1", "D", "2024-03-03");

                Assert.Equal(new[] { k + "-1", k + "-2" }, Search(k, "L1", "D"));
                // An empty line or shift means all.
                Assert.Equal(new[] { k + "-1", k + "-2", k + "-4", k + "-5" }, Search(k, "", ""));
            }
            finally
            {
                Remove(k);
            }
        }

        [Fact]
        public void GetAlreadyWork_GivesStatusOrNull()
        {
            string k = NewKey();
            try
            {
                Order(k + "-1", k, "L1", "D", "2024-03-01");

                // A new order is expected to report status 100; an order number that does not
                // exist gives null rather than an empty string.
                Assert.Equal("100", _fm.GetAlreadyWork(k + "-1"));
                Assert.Null(_fm.GetAlreadyWork(k + "-2"));
            }
            finally
            {
                Remove(k);
            }
        }

        [Fact]
        public void SetWorkStart_ThenSetWorkCancel()
        {
            string k = NewKey(), wo = k + "-1";
            try
            {
                DBMySQL.mDML("INSERT INTO mes_item (itm_id, itm_cd, itm_nm) VALUES (@k, 'C1', '품목')", args: new { k });
                Order(wo, k, "L1", "D", "2024-03-01", k);
                // An earlier, ended sequence: neither listed nor reused.
                DBMySQL.mDML("INSERT INTO mes_work_seq VALUES (CONCAT(@wo, '-1'), @wo, '2024-03-01 08:00', '2024-03-01 09:00')", args: new { wo });

                // Starting is expected to set status 200 and a sequence number of the order number
                // plus -2, as -1 is already taken by the ended sequence.
                Assert.True(_fm.SetWorkStart(wo));
                var started = _fm.GetWorkOrder(k, "", "", "2024-03-01", "2024-03-01").Single();
                Assert.Equal("200", started.stat_bc);
                Assert.Equal(wo + "-2", started.sPwNo);
                Assert.True(DateTime.TryParse(started.sSDt, out _));
                Assert.Equal("품목", started.sItmName);

                // Cancelling is expected to set status 100 again, clear the sequence number and
                // delete the new sequence row, so only the ended one is left.
                Assert.True(_fm.SetWorkCancel(wo, started.sPwNo));
                var cancelled = _fm.GetWorkOrder(k, "", "", "2024-03-01", "2024-03-01").Single();
                Assert.Equal("100", cancelled.stat_bc);
                Assert.Null(cancelled.sPwNo);
                Assert.Equal(1, Convert.ToInt32(DBMySQL.mScalar("SELECT COUNT(*) FROM mes_work_seq WHERE wo_no = @wo", new { wo })));
            }
            finally
            {
                Remove(k);
            }
        }

        /// <summary>
        /// The MES side of ucWorkFinish's save, after the result row that CallProcedure writes
        /// (called here as text, since CallProcedure cannot run under Mono).
        /// </summary>
        [Fact]
        public void FinishWork_WritesLinesTotalsRemainderAndStatus()
        {
            string k = NewKey(), wo = k + "-1";
            try
            {
                Order(wo, k, "L1", "D", "2024-03-01");
                Assert.True(_fm.SetWorkStart(wo));
                string pw = _fm.GetWorkOrder(k, "", "", "2024-03-01", "2024-03-01").Single().sPwNo;
                Assert.NotNull(DBMySQL.mDML("CALL mes_product_result_set(@pw, '', '2024-03-01', @wo, '', '12', '3', '', 1, 'L1', '')", args: new { pw, wo }));
                var pr = new XMESPRODUCTRESULT() { p_pw_no = pw, p_wo_no = wo, p_ok_qty = "12" };

                // Each written bad line gives back a non-empty key, and two different lines give
                // different keys.
                string bad = _fm.SetResultBad(pw, 1, "B1", 2);
                Assert.NotEqual("", bad);
                Assert.NotEqual(bad, _fm.SetResultBad(pw, 2, "B2", 1));
                // A repeated save rewrites the same line; a line that cannot be written gives "".
                Assert.Equal(bad, _fm.SetResultBad(pw, 1, "B1", 2));
                Assert.Equal("", _fm.SetResultBad(pw, 3, null, 1));
                Assert.NotEqual("", _fm.SetResultStop(pw, 1, "S1", 45, "2024-03-01 09:00", "2024-03-01 09:45"));

                Assert.True(_fm.SetProductResultUpdate(pr));
                Assert.True(_fm.SetWorkRemQty(pr));
                Assert.True(_fm.SetWorkComplete(wo, "300"));
                Assert.True(_fm.SetEndWork(pw));

                DataRow res = DBMySQL.mGetDT("SELECT bad_sum_qty, stop_sum_min FROM mes_prod_result WHERE pw_no = @pw", new { pw }).Rows[0];
                Assert.Equal(new[] { 3, 45 }, res.ItemArray.Select(Convert.ToInt32));
                var done = _fm.GetWorkOrder(k, "", "", "2024-03-01", "2024-03-01").Single();
                Assert.Equal("300", done.stat_bc);
                // 12 made of 10 remaining: the remainder stops at 0.
                Assert.Equal(0, done.rem_qty);
                Assert.Null(done.sPwNo);
            }
            finally
            {
                Remove(k);
            }
        }

        /// <summary>
        /// The monitoring procedure's rows map onto XMESREAL (CallProcedureCount cannot run under
        /// Mono): a line shows while it runs an order.
        /// </summary>
        [Fact]
        public void RealList_ShowsTheLineWhileItsOrderRuns()
        {
            string k = NewKey(), wo = k + "-1";
            try
            {
                // The line row gives the monitoring list its line name; the order uses k as line
                // code and item id, so its row can be found by wc_cd.
                DBMySQL.mDML("INSERT INTO mes_item VALUES (@k, 'C1', '품목'); INSERT INTO mes_line VALUES (@k, '1라인', 'F');", args: new { k });
                Order(wo, k, k, "D", "2024-03-01", k);
                // Reruns the monitoring procedure for today's date on each call, so the two calls
                // below see the state before and after the start.
                Func<XMESREAL> real = () => DBMySQL.mDT2List<XMESREAL>(DBMySQL.mGetDT("CALL mes_real_list(@d)", new { d = DateTime.Now.ToString("yyyy-MM-dd") }))
                    .SingleOrDefault(r => r.wc_cd == k);

                // Before the start the line is expected to be missing; after it, its row shows the
                // line and item names, the quantity of 10 and a start time that parses.
                Assert.Null(real());
                _fm.SetWorkStart(wo);
                XMESREAL row = real();
                Assert.Equal("1라인", row.wc_nm);
                Assert.Equal("품목", row.sName);
                Assert.Equal(10, row.wo_qty);
                Assert.True(DateTime.TryParse(row.start_dt, out _));
            }
            finally
            {
                Remove(k);
            }
        }

        /// <summary>
        /// CallProcedure cannot run under Mono, so this checks the procedure it calls takes the
        /// "$" names it sends.
        /// </summary>
        [Fact]
        public void ProductResultProcedure_TakesTheNamesCallProcedureSends()
        {
            // information_schema.PARAMETERS lists each routine's parameters; the filter keeps
            // those of this procedure in the current database.
            DataTable dt = DBMySQL.mGetDT(@"SELECT PARAMETER_NAME FROM information_schema.PARAMETERS
WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @name", new { name = FMyTMs.ProductResultProc });

            // Both sides are sorted, so only the set of names must match: one $-prefixed name per
            // XMESPRODUCTRESULT property, none missing and none extra.
            Assert.Equal(typeof(XMESPRODUCTRESULT).GetProperties().Select(p => "$" + p.Name).OrderBy(n => n),
                         dt.Rows.Cast<DataRow>().Select(r => (string)r[0]).OrderBy(n => n));
        }
    }
}
