/*
 * Runs SQL Server stored procedures and maps their results onto model objects through reflection.
 * setConnectString replaces the shared static connection string that each later mProcDS call
 * opens. mProcDS gets its parameters from setProcParam, which uses the public properties of one or
 * two model objects and adds two output parameters. It fills a DataSet and copies the output
 * values into the caller's ref arguments, and mProcDT keeps only the first table of that result.
 * mDT2List turns a table's rows into typed objects by matching column names to property names.
 * Caught exceptions are recorded in _mSqlErrorMsg and the method returns null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;

namespace LANROTIX.LIB
{
    /// <summary>
    /// MS-SQL DB를 제어합니다.
    /// </summary>
    public static class DBMsSQL
    {
        /// <summary>
        /// DBMSSQL
        /// </summary>
        public static string _mSqlErrorMsg;
        /// <summary>
        /// Default used by mProcDS until setConnectString receives at least one non-empty part; as
        /// a static field it is shared by every caller in the process.
        /// </summary>
        public static string _mConString =
                @"Password=<password>; Persist Security Info=True;User ID=sa;Initial Catalog=TMPOP_SAMPLE;Data Source=192.168.0.201,1433";
        
        public static void setConnectString(string IP, string Port, string UserID, string Password, string Database) // Login DB Data
        {
            var _mConStringDB =
                @"Password=" + Password + "; Persist Security Info=True;User ID=" + UserID + ";Initial Catalog=" + Database + ";Data Source=" + IP + "," + Port;

            // The joined text is empty only when all five parts are empty or null, and then the
            // current string is kept. Any single non-empty part replaces the whole string, even if
            // the other parts are empty.
            if ((Password + UserID + Database + IP + Port) != "")
                _mConString = _mConStringDB;
        }

        /// <summary>
        /// 프로시져 실행 후 DataTable을 반환합니다.
        /// </summary>
        /// <param name="procedure">ESP 클래스 중 하나</param>
        /// <param name="ModelField">Main Model</param>
        /// <param name="CommonField">검색 조건 Common Model</param>
        /// <param name="strError">Out strign strError</param>
        /// <param name="TotalQuery">Out Int? TotalQuery</param>
        public static DataTable mProcDT(eSP procedure, object ModelField, object CommonField, 
                    ref string strError, ref int? TotalQuery)
        {
            // Null comes back when mProcDS failed or the procedure returned no result set;
            // strError and TotalQuery have already been set by mProcDS either way.
            DataSet ds = mProcDS(procedure, ModelField, CommonField, ref strError, ref TotalQuery);

            if (ds == null) return null;
            if (ds.Tables.Count == 0) return null;

            return ds.Tables[0];
        }


        public static DataSet mProcDS(eSP procedure, object ModelField, object CommonField,
                    ref string strError, ref int? TotalQuery)
        {
            SqlConnection con = new SqlConnection();
            try
            {
                _mSqlErrorMsg = "";
                con.ConnectionString = _mConString; // EnvCode에서 가져옴 
                con.Open();

                // The enum member's name, from ToString, is used as the stored procedure name.
                SqlDataAdapter ada = new SqlDataAdapter(procedure.ToString(), con);
                ada.SelectCommand.CommandType = CommandType.StoredProcedure;

                foreach (SqlParameter p in setProcParam(ModelField, CommonField)) //Model의 Field를 SqlParameter("key,val")형태로 반환
                {
                    ada.SelectCommand.Parameters.Add(p);
                }

                DataSet ds = new DataSet();
                ada.Fill(ds);

                // Output parameters are read only after Fill has run the procedure. setProcParam
                // always adds @sVal and @TotalQuery, so the procedure has to declare both.
                strError = ada.SelectCommand.Parameters["@sVal"].Value.ToString();

                // A DBNull value for @TotalQuery makes Convert.ToInt32 throw, so the call ends in
                // the catch block and returns null.
                TotalQuery = Convert.ToInt32(ada.SelectCommand.Parameters["@TotalQuery"].Value);

                return ds;
            }
            catch (Exception ex)
            {
                // Failure is reported both through strError and the static _mSqlErrorMsg; callers
                // can tell it apart from success by the null return.
                strError = "Exception :" + ex.Message;
                _mSqlErrorMsg = "Exception :" + ex.Message;
                return null;
            }
            finally { con.Close(); }
        }
        
        public static List<SqlParameter> setProcParam(object model1, object model2 = null)
        {
            List<SqlParameter> lstParams = new List<SqlParameter>();

            if (model1 != null)
            {
                foreach (PropertyInfo ei in model1.GetType().GetProperties()) // model.GetType().GetProperty("ItemCode") << Itemcode 이걸 ~GetProperties()로 반복
                {
                    object eiGetValue = ei.GetValue(model1, null);

                    if (eiGetValue != null)
                        lstParams.Add(new SqlParameter("@" + ei.Name, eiGetValue));

                }
            }
            if (model2 != null)
            {
                foreach (PropertyInfo ei in model2.GetType().GetProperties()) // model.GetType().GetProperty("ItemCode") << Itemcode 이걸 ~GetProperties()로 반복
                {
                    object eiGetValue = ei.GetValue(model2, null);

                    if (eiGetValue != null)
                        lstParams.Add(new SqlParameter("@" + ei.Name, eiGetValue));
                }
            }

            // The two output parameters go last, after the model parameters, and mProcDS reads
            // them back by these exact names.
            SqlParameter iOutTotalMaxQ = new SqlParameter("@TotalQuery", SqlDbType.Int);                // 프로시져 Out 변수 설정
            iOutTotalMaxQ.Direction = ParameterDirection.Output;                                        // ""
            SqlParameter iValue = new SqlParameter("@sVal", SqlDbType.VarChar, 200);                    // ""         
            iValue.Direction = ParameterDirection.Output;                                               // ""

            lstParams.Add(iOutTotalMaxQ);
            lstParams.Add(iValue);

            return lstParams;
        }

        /// <summary>
        /// SELECT중 함수
        /// </summary>
        private static T GetNewObject<T>()
        {
            try
            {
                // T needs a public parameterless constructor; otherwise the exception is recorded
                // and default(T) is returned, which is null for a class.
                return (T)typeof(T).GetConstructor(new Type[] { }).Invoke(new object[] { });
            }
            catch (Exception ex)
            {
                _mSqlErrorMsg = "Exception :" + ex.Message;
                return default(T);
            }
        }

        /// <summary>
        /// DataTable을 List로 변환합니다.
        /// </summary>
        /// <typeparam name="T">변환하고자 하는 클래스</typeparam>
        /// <returns>변환된 List</returns>
        public static List<T> mDT2List<T>(DataTable dt)
        {
            // The whole conversion sits in one try, so any row that fails discards the rows
            // already converted and the method returns null.
            try
            {
                _mSqlErrorMsg = "";
                // Create Instance then Return
                List<T> objs = new List<T>();

                foreach (DataRow row in dt.Rows)
                {
                    // A null from GetNewObject makes obj.GetType() throw, which ends the whole
                    // conversion in the catch block.
                    T obj = GetNewObject<T>();
                    foreach (PropertyInfo prop in obj.GetType().GetProperties()) // List<T>의 Property 값이 row["pty"]와 일치하면 입력한다
                    {
                        string pName = prop.Name;

                        // Properties with no matching column, or whose cell is DBNull, keep the
                        // values the constructor gave them.
                        if (row.Table.Columns.IndexOf(pName) > -1 && row[pName] != DBNull.Value)
                        {
                            Type t;
                            // For a generic type such as int?, the first type argument (int) is
                            // the conversion target, because Convert.ChangeType cannot target
                            // Nullable directly. For example, a decimal cell of 5 becomes int 5
                            // and is then stored in the int? property.
                            if (prop.PropertyType.GetGenericArguments().Count() > 0)
                                t = prop.PropertyType.GetGenericArguments()[0];
                            else
                                t = prop.PropertyType;

                            prop.SetValue(obj, Convert.ChangeType(row[pName], t), null);
                        }
                    }

                    objs.Add(obj);
                }
                return objs;
            }
            catch (Exception ex)
            {
                _mSqlErrorMsg = "Exception :" + ex.Message;
                return null;
            }
        }
    }

}
