/*
 * Runs SQL against a MySQL database through a shared connection string and maps the results into
 * DataSet, DataTable, scalar or typed-list form. Every database call opens its own connection and
 * closes it in a finally block. The m-prefixed methods report failure by returning null and
 * leaving the exception text in _mSqlErrorMsg, which mGetLastError exposes. The procedure helpers
 * instead show a message box and return false or null. Parameters come from the public properties
 * of an arbitrary object, bound as "@"+name for plain SQL and "$"+name for stored procedures.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace LANROTIX.LIB
{
    /// <summary>
    /// All state is static, so the connection string and the last error are shared by every caller
    /// in the process.
    /// </summary>
    public static class DBMySQL
    {
        // 전역변수
        private static string _mSqlErrorMsg = "";
        /// <summary>
        /// Holds the message of the most recent failure; mDML, mScalar, mGetDS and mDT2List reset
        /// it to "" when they start, so read it right after the call you are checking.
        /// </summary>
        public static string mGetLastError() { return _mSqlErrorMsg; }
        /// <summary>
        /// Used by every connection this class opens until setConnectString replaces it.
        /// </summary>
        public static string _mConString = "Server=203.0.113.10;Port=53306;Database=LANROTIX;Uid=LANROTIX;Pwd=YOUR_PASSWORD;allow user variables=true;";
        
        // 연결문자열을 설정한다.
        public static void setConnectString(string host, string port, string user, string pwd, string db)
        {
            // Placeholders are out of order on purpose: {4} is the database, {2} the user and {3}
            // the password. "allow user variables=true" lets the SQL text use @-variables that are
            // not bound as parameters.
            string pConString = string.Format("Server={0};Port={1};Database={4};Uid={2};Pwd={3};allow user variables=true;", host, port, user, pwd, db);

            // The five values are concatenated only to test whether all are empty (a null part
            // concatenates as ""), in which case the previous string is kept; any single non-empty
            // value replaces the whole string.
            if ((host + port + user + pwd + db) == "") { return; }
            _mConString = pConString;
        }

        #region " CORE "
        // New Object Create
        private static object GetNewObject(Type t)
        {
            try
            {
                // GetConstructor returns null when there is no public parameterless constructor,
                // and the Invoke call then throws, which lands in the catch and yields null.
                return t.GetConstructor(new Type[] { }).Invoke(new object[] { });
            }
            catch (Exception ex)
            {
                _mSqlErrorMsg = ex.Message;
                return null;
            }
        }

        private static T GetNewObject<T>()
        {
            try
            {
                // Same lookup as above; on failure default(T) is returned, which is null for
                // reference types.
                return (T)typeof(T).GetConstructor(new Type[] { }).Invoke(new object[] { });
            }
            catch (Exception ex)
            {

                _mSqlErrorMsg = ex.Message;
                return default(T);
            }
        }

        // Binds each public property of args as "@" + its name; a null args binds nothing.
        private static void AddArgs(MySqlCommand cmd, object args)
        {
            // A null args binds nothing, so the query must then contain no @ parameters of its
            // own.
            if (args == null) { return; }
            foreach (PropertyInfo p in args.GetType().GetProperties())
            {
                // Example: args = new { id = 5, name = "A" } binds @id = 5 and @name = "A"; every
                // public property is bound, whether or not the query uses it.
                cmd.Parameters.AddWithValue("@" + p.Name, p.GetValue(args, null));
            }
        }
        #endregion

        #region mDML(qry, isTran, TranName)
        //  DML(INSERT DELETE UPDATE)를 실행한다.
        public static object mDML(string qry, bool isTran = false, string TranName = "", object args = null)
        {
            // Returning here leaves _mSqlErrorMsg untouched, so mGetLastError may still show an
            // older failure.
            if (_mConString == "") { return null; }
            MySqlConnection pConn = null;
            try
            {
                _mSqlErrorMsg = "";
                pConn = new MySqlConnection() { ConnectionString = _mConString };
                pConn.Open();
                MySqlCommand pCmd = new MySqlCommand(qry, pConn);
                // Parameters are bound before any transaction is started; binding does not touch
                // the connection.
                AddArgs(pCmd, args);
                object result = null;

                //트랜잭션
                if (isTran)
                {
                    // The transaction belongs to this connection only, so it covers just this one
                    // statement and ends when the connection is closed in finally.
                    MySqlTransaction tran = pConn.BeginTransaction();
                    pCmd.Transaction = tran;
                    try
                    {
                        // ExecuteNonQuery returns the affected row count, which is returned boxed
                        // as an int.
                        result = pCmd.ExecuteNonQuery();
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        // On failure result stays null, so the caller sees null after the
                        // rollback; if the rollback itself throws, its message replaces the
                        // original one.
                        try
                        {
                            _mSqlErrorMsg = ex.Message;
                            tran.Rollback();
                        }
                        catch (Exception ex2)
                        {
                            _mSqlErrorMsg = ex2.Message;
                        }
                    }
                }
                else
                {
                    // Without a transaction, an exception here goes straight to the outer catch
                    // and returns null.
                    result = pCmd.ExecuteNonQuery();
                }
                return result;
            }
            catch (Exception ex)
            {
                _mSqlErrorMsg = ex.Message;
                return null;
            }
            finally { pConn?.Close(); }
        }
        #endregion

        #region mScalar(qry)
        // Select Query Scalar
        public static object mScalar(string qry, object args = null)
        {
            // Same empty-string guard as mDML; no connection is attempted.
            if (_mConString == "") { return null; }
            MySqlConnection pConn = null;
            try
            {
                _mSqlErrorMsg = "";
                pConn = new MySqlConnection() { ConnectionString = _mConString };
                pConn.Open();
                MySqlCommand pCmd = new MySqlCommand(qry, pConn);
                AddArgs(pCmd, args);

                // ExecuteScalar gives the first column of the first row, null when there are no
                // rows, and DBNull.Value when that cell is SQL NULL, so callers must tell the
                // second and third cases apart from a failure.
                object result = pCmd.ExecuteScalar();

                return result;
            }
            catch (Exception ex)
            {
                _mSqlErrorMsg = ex.Message;
                return null;
            }
            finally { pConn?.Close(); }
        }
        #endregion

        #region mGetList < List >
        /// <summary>
        /// Returns null if the query fails, with the query's error kept for mGetLastError.
        /// </summary>
        public static List<T> mGetList<T>(string qry, object args = null)
        {
            // A failed query returns null here without calling mDT2List, so the error left by
            // mGetDS is not cleared.
            DataTable dt = mGetDT(qry, args);
            // A query that succeeds with zero rows yields an empty list, not null.
            return dt == null ? null : mDT2List<T>(dt);
        }

        /// <summary>
        /// Builds one T per row by matching public property names against column names; any
        /// exception discards the whole list and returns null.
        /// </summary>
        public static List<T> mDT2List<T>(DataTable dt)
        {
            try
            {
                _mSqlErrorMsg = "";
                List<T> list = new List<T>();

                foreach (DataRow dr in dt.Rows)
                {
                    // If T has no public parameterless constructor this is null, and
                    // item.GetType() below throws, sending control to the catch.
                    T item = GetNewObject<T>();

                    foreach (var prop in item.GetType().GetProperties())
                    {
                        var fieldName = prop.Name;  // field name

                        // DB에 컬럼이 있을 때에만 동작
                        if (dr.Table.Columns.IndexOf(fieldName) > -1 && dr[fieldName] != DBNull.Value)
                        {
                            Type convertType;
                            // IF Type = Nullable type, 
                            if (prop.PropertyType.GetGenericArguments().Count() > 0) // Nullable 데이터 타입 일 경우
                            {
                                convertType = prop.PropertyType.GetGenericArguments()[0]; // Nullable base type T
                            }
                            else
                            {
                                convertType = prop.PropertyType;
                            }
                            // Example: a BIGINT cell holding 7 and an int? property convert
                            // through Convert.ChangeType(7L, typeof(int)) to 7; a value that
                            // cannot convert throws and fails the whole call.
                            prop.SetValue(item, Convert.ChangeType(dr[fieldName], convertType), null);
                        }
                    }
                    list.Add(item);
                }
                return list;
            }
            catch (Exception ex)
            {
                _mSqlErrorMsg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Single-row variant with the same mapping rules; on success the list always holds exactly
        /// one item.
        /// </summary>
        public static List<T> mDT2List<T>(DataRow dr)
        {
            try
            {
                _mSqlErrorMsg = "";
                List<T> list = new List<T>();

                T item = GetNewObject<T>();

                foreach (var prop in item.GetType().GetProperties())
                {
                    var fieldName = prop.Name;

                    if (dr.Table.Columns.IndexOf(fieldName) > -1 && dr[fieldName] != DBNull.Value)
                    {
                        Type convertType;
                        // IF Type = Nullable type, 
                        if (prop.PropertyType.GetGenericArguments().Count() > 0) // Nullable 데이터 타입 일 경우
                        {
                            convertType = prop.PropertyType.GetGenericArguments()[0]; // Nullable base type T
                        }
                        else
                        {
                            convertType = prop.PropertyType;
                        }
                        prop.SetValue(item, Convert.ChangeType(dr[fieldName], convertType), null);
                    }
                }
                list.Add(item);
                return list;
            }
            catch (Exception ex)
            {
                _mSqlErrorMsg = ex.Message;
                return null;
            }
        }

        #endregion

        #region mGetDS(string qry) return DataSet
        /// <summary>
        /// Fill creates one DataTable per result set the query returns, in order.
        /// </summary>
        public static DataSet mGetDS(string qry, object args = null)
        {
            if (_mConString == "") { return null; }
            MySqlConnection pConn = null;
            try
            {
                _mSqlErrorMsg = "";
                pConn = new MySqlConnection() { ConnectionString = _mConString };
                pConn.Open();

                MySqlDataAdapter pAdapter = new MySqlDataAdapter(qry, pConn);
                // The adapter's SelectCommand receives the @ parameters, so it runs the query with
                // them bound.
                AddArgs(pAdapter.SelectCommand, args);
                DataSet pDS = new DataSet();
                pAdapter.Fill(pDS);

                return pDS;
            }
            catch (Exception ex)
            {
                _mSqlErrorMsg = ex.Message;
                return null;
            }
            finally { pConn?.Close(); }
        }
        #endregion

        #region mGetDT(string qry) return DataTable
        /// <summary>
        /// Returns null only when mGetDS failed; the query must yield at least one result set,
        /// because Tables[0] on an empty DataSet throws out of this method.
        /// </summary>
        public static DataTable mGetDT(string qry, object args = null)
        {
            DataSet ds = mGetDS(qry, args);
            if (ds == null)
            {
                return null;
            }
            else
            {
                return ds.Tables[0];
            }
        }
        #endregion

        #region 프로시져

        /// <summary>
        /// 프로시져 호출함수(Insert, Update, Delete)
        /// strCmd : 프로시져이름, Model : Model Argument
        /// </summary>
        public static bool CallProcedure(string strCmd, object ModelField)
        {
            MySqlConnection pConn = null;
            try
            {
                // Unlike the m-methods, this neither checks for an empty connection string nor
                // writes _mSqlErrorMsg.
                MySqlCommand pCmd = new MySqlCommand();
                pConn = new MySqlConnection() { ConnectionString = _mConString };
                pConn.Open();

                pCmd.Connection = pConn;
                pCmd.CommandType = CommandType.StoredProcedure;
                pCmd.CommandText = strCmd;

                // Only non-null properties become parameters, so a null property is left to the
                // procedure's own handling.
                List<MySqlParameter> paramObj = setProcParam(ModelField);

                foreach (MySqlParameter p in paramObj)
                {
                    // Two parameter names get an explicit DbType; the rest keep the type inferred
                    // from their value.
                    switch (p.ParameterName)
                    {
                        #region 날짜
                        case "$p_wrk_dt": //작업일자
                            p.DbType = DbType.Date;
                            break;
                        #endregion

                        #region 인원수
                        case "$p_worker_cnt": //작업자사번(인원수)
                            p.DbType = DbType.Int32;
                            break;
                        #endregion
                    }

                    pCmd.Parameters.Add(p);
                }

                // Success is judged only by the absence of an exception; the affected row count is
                // ignored.
                pCmd.ExecuteNonQuery();
            }
            catch (MySqlException ex)
            {
                // Only MySqlException is caught and shown; other exceptions propagate to the
                // caller after finally closes the connection.
                MessageBox.Show("Error " + ex.Number.ToString() + " has occurred : " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally { pConn?.Close(); }
            // Reached only when ExecuteNonQuery did not throw.
            return true;
        }


        /// <summary>
        /// Select Count(*) 구문 
        /// ex) Model - startDate(yyyy-MM-dd)
        /// </summary>
        public static DataTable CallProcedureCount(string strCmd, object ModelField)
        {
            MySqlConnection pConn = null;
            try
            {
                pConn = new MySqlConnection() { ConnectionString = _mConString };
                pConn.Open();

                // strCmd is the procedure name, since the command type is set to StoredProcedure
                // next.
                MySqlDataAdapter pAdapter = new MySqlDataAdapter(strCmd, pConn);
                pAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;

                // Only the startDate property is passed, so the procedure must take that single
                // parameter.
                List<MySqlParameter> paramObj = setProcParamOut(ModelField);
                
                foreach (MySqlParameter p in paramObj)
                {
                    pAdapter.SelectCommand.Parameters.Add(p);
                }

                DataSet pDS = new DataSet();
                pAdapter.Fill(pDS);

                // Returns the first result set, or null when the procedure produced none.
                if (pDS != null)
                {
                    if (pDS.Tables.Count == 0)
                    {
                        return null;
                    }
                    else
                    {
                        return pDS.Tables[0];
                    }
                }
            }
            catch (MySqlException ex)
            {
                // As in CallProcedure, only MySqlException is caught here; other exceptions
                // propagate.
                MessageBox.Show("Error" + ex.Number.ToString() + "has occurred : " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            finally { pConn?.Close(); }
            return null;
        }

        /// <summary>
        /// 프로시져 Input 변수 
        /// </summary>
        public static List<MySqlParameter> setProcParam(object model1)
        {
            // A null model gives an empty list, which runs the procedure with no parameters.
            List<MySqlParameter> params1 = new List<MySqlParameter>();
            if (model1 != null)
            {
                foreach (PropertyInfo ModelField in model1.GetType().GetProperties())
                {
                    object value = ModelField.GetValue(model1, null);
                    if (value != null)
                    {
                        // Example: a property p_worker_cnt = 3 becomes parameter "$p_worker_cnt"
                        // with value 3, which CallProcedure then types as Int32.
                        string strParam = "$" + ModelField.Name;
                        params1.Add(new MySqlParameter(strParam, value));
                    }
                }
            }
            return params1;
        }
        /// <summary>
        /// 프로시져 Out 변수 
        /// </summary>
        public static List<MySqlParameter> setProcParamOut(object model1)
        {
            // Creates parameters with the default direction, filtered to startDate as below.
            List<MySqlParameter> params1 = new List<MySqlParameter>();
            if (model1 != null)
            {
                foreach (PropertyInfo ModelField in model1.GetType().GetProperties())
                {
                    object value = ModelField.GetValue(model1, null);
                    if (value != null)
                    {
                        // The name comparison is case-sensitive, so a property spelled StartDate
                        // is skipped.
                        if (ModelField.Name == "startDate" )
                        {
                            string strParam = "$" + ModelField.Name;
                            params1.Add(new MySqlParameter(strParam, value));                            
                        }
                    }
                }
            }
            return params1;
        }
        #endregion
    }
}
