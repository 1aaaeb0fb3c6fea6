namespace LANROTIX.LIB
{
    /// <summary>
    /// Settings stored in Env.ini; each getter reads the file on every access, so a value written
    /// elsewhere is seen at once.
    /// </summary>
    public static class EnvCode
    {
        /// <summary>
        /// 공장코드
        /// </summary>
        public static string fac_cd
        {
            // An empty or missing entry falls back to "J01"; the file is read twice when the entry
            // exists.
            get { return Env.Read("FACTORY", "fac_cd") == "" ? "J01" : Env.Read("FACTORY", "fac_cd"); }
            // Setting null throws here because value.ToString() is called on it.
            set { Env.Write("FACTORY", "fac_cd", value.ToString()); }
        }
        /// <summary>
        /// 작업장코드
        /// </summary>
        public static string wc_cd
        {
            // No fallback: an empty string means the workplace is not set.
            get { return Env.Read("FACTORY", "wc_cd"); }
            set { Env.Write("FACTORY", "wc_cd", value.ToString()); }
        }
        /// <summary>
        /// AUTO LOGIN YORN
        /// </summary>
        public static string isAutoLogin
        {
            // Kept as text, so callers compare strings rather than a bool.
            get { return Env.Read("AUTOLOGIN", "IsAuto"); }
            set { Env.Write("AUTOLOGIN", "IsAuto", value.ToString()); }
        }

        /// <summary>
        /// AUTO LOGIN ID
        /// </summary>
        public static string isAutoLoginID
        {
            get { return Env.Read("AUTOLOGIN", "ID"); }
            set { Env.Write("AUTOLOGIN", "ID", value.ToString()); }
        }

        /// <summary>
        /// AUTO LOGIN PWD
        /// </summary>
        public static string isAutoLoginPWD
        {
            get { return Env.Read("AUTOLOGIN", "PWD"); }
            set { Env.Write("AUTOLOGIN", "PWD", value.ToString()); }
        }

        /// <summary>
        /// ADMIN ID
        /// </summary>
        public static string admin_id
        {
            // The built-in administrator's login; empty entries fall back to Administrator / admin.
            get { return Env.Read("ADMIN", "ID") == "" ? "Administrator" : Env.Read("ADMIN", "ID"); }
        }

        /// <summary>
        /// ADMIN PWD
        /// </summary>
        public static string admin_pwd
        {
            get { return Env.Read("ADMIN", "PWD") == "" ? "admin" : Env.Read("ADMIN", "PWD"); }
        }

        /// <summary>
        /// UPDATE 여부
        /// </summary>
        public static string isUpdate
        {
            get { return Env.Read("IS_UPDATE", "DATE"); }
            set { Env.Write("IS_UPDATE", "DATE", value.ToString()); }
        }

        /// <summary>
        /// MONITOR 여부
        /// </summary>
        public static string isMonitor
        {
            get { return Env.Read("IS_MONITOR", "SHOW"); }
            set { Env.Write("IS_MONITOR", "SHOW", value.ToString()); }
        }

        /// <summary>
        /// FIRST LOGIN YORN
        /// </summary>
        public static string isFirstLogin
        {
            get { return Env.Read("FIRST_LOGIN", "USER"); }
            set { Env.Write("FIRST_LOGIN", "USER", value.ToString()); }
        }

        /// <summary>
        /// MES DB IP
        /// </summary>
        public static string mes_ip
        {
            // The MES_DB getters fall back to built-in defaults when an entry is empty, so writing
            // an empty value cannot clear a setting; the default just returns.
            get { return Env.Read("MES_DB", "IP") == "" ? "203.0.113.10" : Env.Read("MES_DB", "IP"); }
            set { Env.Write("MES_DB", "IP", value.ToString()); }
        }

        /// <summary>
        /// MES DB PORT
        /// </summary>
        public static string mes_port
        {
            get { return Env.Read("MES_DB", "PORT") == "" ? "53306" : Env.Read("MES_DB", "PORT"); }
            set { Env.Write("MES_DB", "PORT", value.ToString()); }
        }

        /// <summary>
        /// MES DB ID
        /// </summary>
        public static string mes_id
        {
            get { return Env.Read("MES_DB", "ID") == "" ? "LANROTIX" : Env.Read("MES_DB", "ID"); }
            set { Env.Write("MES_DB", "ID", value.ToString()); }
        }

        /// <summary>
        /// MES DB PWD
        /// </summary>
        public static string mes_pwd
        {
            get { return Env.Read("MES_DB", "PWD") == "" ? "YOUR_PASSWORD" : Env.Read("MES_DB", "PWD"); }
            set { Env.Write("MES_DB", "PWD", value.ToString()); }
        }

        /// <summary>
        /// MES DB NAME
        /// </summary>
        public static string mes_name
        {
            get { return Env.Read("MES_DB", "Name") == "" ? "LANROTIX" : Env.Read("MES_DB", "Name"); }
            set { Env.Write("MES_DB", "Name", value.ToString()); }
        }

        /// <summary>
        /// POP DB IP
        /// </summary>
        public static string pop_ip
        {
            // The POP_DB entries use the same empty-to-default rule as MES_DB.
            get { return Env.Read("POP_DB", "IP") == "" ? "192.168.0.201" : Env.Read("POP_DB", "IP"); }
            set { Env.Write("POP_DB", "IP", value.ToString()); }
        }

        /// <summary>
        /// POP DB PORT
        /// </summary>
        public static string pop_port
        {
            get { return Env.Read("POP_DB", "PORT") == "" ? "1433" : Env.Read("POP_DB", "PORT"); }
            set { Env.Write("POP_DB", "PORT", value.ToString()); }
        }

        /// <summary>
        /// POP DB ID
        /// </summary>
        public static string pop_id
        {
            get { return Env.Read("POP_DB", "ID") == "" ? "sa" : Env.Read("POP_DB", "ID"); }
            set { Env.Write("POP_DB", "ID", value.ToString()); }
        }

        /// <summary>
        /// POP DB PWD
        /// </summary>
        public static string pop_pwd
        {
            get { return Env.Read("POP_DB", "PWD") == "" ? "YOUR_PASSWORD" : Env.Read("POP_DB", "PWD"); }
            set { Env.Write("POP_DB", "PWD", value.ToString()); }
        }

        /// <summary>
        /// POP DB NAME
        /// </summary>
        public static string pop_name
        {
            get { return Env.Read("POP_DB", "Name") == "" ? "TMPOP_LANROTIX" : Env.Read("POP_DB", "Name"); }
            set { Env.Write("POP_DB", "Name", value.ToString()); }
        }

    }
}
