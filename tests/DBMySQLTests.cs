/*
 * Tests DBMySQL's statement execution, connection-string building and mapping of DataTable rows
 * onto objects; the shared collection keeps it from running alongside the other class that changes
 * DBMySQL's static connection.
 */
using LANROTIX.Entities;
using LANROTIX.LIB;
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace LANROTIX.Tests
{
    [Collection("MES database")]
    public class DBMySQLTests : MesDb
    {
        [Fact]
        public void mDML_FailingStatementInTransaction_RollsBack()
        {
            string k = NewKey();

            // The first insert alone would succeed; the second fails, and the count below must be
            // 0, so the transaction has to undo the first.
            Assert.Null(DBMySQL.mDML("INSERT INTO mes_factory (fac_cd, fac_nm) VALUES (@k, 'x'); INSERT INTO mes_no_such_table VALUES (1);",
                                     true, "", new { k }));
            Assert.Contains("mes_no_such_table", DBMySQL.mGetLastError());
            Assert.Equal(0, Convert.ToInt32(DBMySQL.mScalar("SELECT COUNT(*) FROM mes_factory WHERE fac_cd = @k", new { k })));
        }

        [Theory]
        [InlineData("", null)]
        [InlineData("D", "Server=;Port=;Database=D;Uid=;Pwd=;allow user variables=true;")]
        public void setConnectString_KeepsTheStringOnlyWhenAllPartsAreEmpty(string db, string expected)
        {
            string before = DBMySQL._mConString;

            // With all five parts empty the string is expected to stay as it was; a database name
            // alone builds a full string with the other parts empty.
            DBMySQL.setConnectString("", "", "", "", db);

            Assert.Equal(expected ?? before, DBMySQL._mConString);
        }

        [Fact]
        public void mDT2List_MapsNullableColumns()
        {
            var dt = new DataTable();
            dt.Columns.Add("wo_no");
            dt.Columns.Add("wo_qty", typeof(long));
            dt.Rows.Add("A", 5L);
            dt.Rows.Add("B", DBNull.Value);

            // The long column is expected to map onto the int? wo_qty, and DBNull onto null.
            var list = DBMySQL.mDT2List<XMESWORKORDER>(dt);

            Assert.Equal(new[] { "A", "B" }, list.Select(o => o.wo_no));
            Assert.Equal(new int?[] { 5, null }, list.Select(o => o.wo_qty));
        }

        [Fact]
        public void mDT2List_UnconvertibleCell_GivesNull()
        {
            var dt = new DataTable();
            dt.Columns.Add("wo_qty");
            dt.Rows.Add("abc");

            // A text that is no number makes the whole mapping give null and leave an error.
            Assert.Null(DBMySQL.mDT2List<XMESWORKORDER>(dt));
            Assert.NotEqual("", DBMySQL.mGetLastError());
        }
    }
}
