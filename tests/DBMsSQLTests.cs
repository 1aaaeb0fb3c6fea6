/*
 * Checks DBMsSQL's stored-procedure calls without a SQL Server: how entities become parameters,
 * and what a call returns when nothing answers.
 */
using LANROTIX.Entities;
using LANROTIX.LIB;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace LANROTIX.Tests
{
    public class DBMsSQLTests
    {
        [Fact]
        public void SetProcParamSendsNonNullPropertiesAndTheOutputs()
        {
            var prms = DBMsSQL.setProcParam(
                new XPCBAD() { XBD_WoNo = "WO1", XBD_Qty = 3 },
                new XPCIOT() { IOT_Code = "IOT1" });

            // Only the properties set in the initializers are expected, in entity order, then the
            // two outputs @TotalQuery and @sVal.
            Assert.Equal(new[] { "@XBD_WoNo", "@XBD_Qty", "@IOT_Code", "@TotalQuery", "@sVal" },
                prms.Select(p => p.ParameterName));
            Assert.Equal(new object[] { "WO1", 3, "IOT1" }, prms.Take(3).Select(p => p.Value));
            Assert.All(prms.Take(3), p => Assert.Equal(ParameterDirection.Input, p.Direction));
            Assert.Equal(ParameterDirection.Output, prms[3].Direction);
            Assert.Equal(SqlDbType.Int, prms[3].SqlDbType);
            // A 200-character VarChar output, the same VARCHAR(200) that the schema test requires
            // of every procedure.
            Assert.Equal(ParameterDirection.Output, prms[4].Direction);
            Assert.Equal(SqlDbType.VarChar, prms[4].SqlDbType);
            Assert.Equal(200, prms[4].Size);
        }

        [Fact]
        public void MProcDTReturnsNullWithTheErrorWhenNoServerAnswers()
        {
            // A port that was just free: nothing listens on it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the OS pick a free port; stopping the listener leaves it closed, so the
            // connection fails.
            listener.Start();
            string port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            listener.Stop();

            // The connection string is static, so the finally block puts it back for later tests.
            string saved = DBMsSQL._mConString;
            try
            {
                DBMsSQL.setConnectString("127.0.0.1", port, "sa", "pw", "POP");
                string strError = "";
                int? total = 0;

                var dt = DBMsSQL.mProcDT(eSP.XPCLINE_GET, new XPCLINE() { LIN_Idx = 0 }, new Common(), ref strError, ref total);

                // A failed connection is expected to give a null table and an error text after
                // "Exception :" that is also kept in _mSqlErrorMsg.
                Assert.Null(dt);
                Assert.StartsWith("Exception :", strError);
                Assert.True(strError.Length > "Exception :".Length);
                Assert.Equal(strError, DBMsSQL._mSqlErrorMsg);
            }
            finally
            {
                DBMsSQL._mConString = saved;
            }
        }
    }
}
