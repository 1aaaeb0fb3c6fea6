/*
 * Formats dates as text and computes an XOR check byte over a byte array. The string overloads
 * parse with Convert.ToDateTime, which uses the current culture and throws on text it cannot read.
 */
using LANROTIX.Entities;
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Windows;

namespace LANROTIX.LIB
{
    public class tmdUtil
    {
        //
        //사용자 정의 함수
        //

        //********************************************************************************
        //    날짜와 시간
        //********************************************************************************

        //형식변환
        public string tmdDate(string strDate)
        {
            // Parsing failures throw out of this method rather than returning a default.
            return Convert.ToDateTime(strDate).ToString("yyyy-MM-dd");
        }
        public string tmdDate(DateTime dt)
        {
            return dt.ToString("yyyy-MM-dd");
        }
        public string tmdDateTime(string strDate)
        {
            // HH gives a 24-hour clock, and seconds are dropped.
            return Convert.ToDateTime(strDate).ToString("yyyy-MM-dd HH:mm");
        }
        public string tmdDateTime(DateTime dt)
        {
            return dt.ToString("yyyy-MM-dd HH:mm");
        }

        //Custom CheckSum - BCC
        public byte GetBCC(byte[] inputStream)
        {
            byte bccVal = 0;
            if (inputStream != null && inputStream.Length > 0)
            {
                // Starts at index 1, so the first byte is excluded: for {0x02, 0x31, 0x32} the
                // result is 0x31 ^ 0x32 = 0x03, and a one-byte, empty or null array gives 0.
                for (int i = 1; i<inputStream.Length; i++)
                {
                    bccVal ^= inputStream[i];
                }
            }
            return bccVal;
        }
    }
}
