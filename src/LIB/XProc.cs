/*
 * Runs a stored procedure identified by an eSP value through DBMsSQL.mProcDT, passing the item as
 * the procedure's input, and turns the outcome into a list or a 1/0 status. GetProc maps the
 * returned table into a list of T. SetProc and DelProc judge success by whether mProcDT left an
 * error text in ResultStr. SetProc shows that text in a DevExpress message box, while DelProc
 * stays silent. Any exception is shown and reported as null or 0.
 */
using DevExpress.Xpf.Core;
using LANROTIX.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;

namespace LANROTIX.LIB
{
    public static class XProc
    {
        public static List<T> GetProc<T>(eSP esp, T item)
        {
            try
            {
                int? ResultCode = 0;
                string ResultStr = string.Empty;

                Common cm = new Common();
                // ResultStr is passed by reference so mProcDT can hand back an error text; GetProc
                // never inspects it.
                DataTable dt = DBMsSQL.mProcDT(esp, item, cm, ref ResultStr, ref ResultCode);

                if (dt == null)
                {
                    return null;
                }
                else
                {
                    // An empty result gives null, the same as a failure, so callers cannot tell
                    // "no rows" from an error.
                    if (dt.Rows.Count > 0)
                    {
                        return DBMsSQL.mDT2List<T>(dt);
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("EXCEPTION:" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        public static int SetProc<T>(eSP esp, T item)
        {
            try
            {
                int? ResultCode = 0;
                string ResultStr = string.Empty;

                Common cm = new Common();

                DataTable dt = DBMsSQL.mProcDT(esp, item, cm, ref ResultStr, ref ResultCode);

                // Any non-empty text counts as failure, regardless of the table returned.
                if (ResultStr != "")
                {
                    DXMessageBox.Show(ResultStr, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                    return 0; //FALSE
                }

                return 1; //TRUE
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("EXCEPTION:" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                return 0; //FAIL
            }
        }

        public static int DelProc<T>(eSP esp, T item)
        {
            try
            {
                int? ResultCode = 0;
                string ResultStr = string.Empty;

                Common cm = new Common();

                DataTable dt = DBMsSQL.mProcDT(esp, item, cm, ref ResultStr, ref ResultCode);

                // The failure text is dropped, so the caller learns only that the result was 0.
                if (ResultStr != "")
                {
                    return 0; //FALSE
                }

                return 1; //TRUE
            }
            catch (Exception ex)
            {
                DXMessageBox.Show("EXCEPTION:" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                return 0; //FAIL
            }
        }

    }
    public class Common
    {
        public string TotalQuery { get; set; }
        public string sVal { get; set; }
        public Common()
        {
        }
    }

}
