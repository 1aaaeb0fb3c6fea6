namespace LANROTIX.LIB
{
    /// <summary>
    /// The POP database's stored procedures; DBMsSQL calls each by its name.
    /// </summary>
    public enum eSP
    {
        XPCSYSTEMUSER_GET,
        XPCSYSTEMUSER_SET,
        XPCFACTORY_SET,
        XPCLINE_GET,
        XPCLINE_SET,
        XPCEQUIP_GET,
        XPCEQUIP_SET,
        XPCIOT_GET,
        XPCIOT_SET,
        XPCIOT_DEL,
        XPCITEM_GET,
        XPCDATA_GET,
        XPCCOMMON_GET,
        XPCCOMMON_SET,
        XPCEMPLOYEE_GET,
        XPCEMPLOYEE_SET,
        XPCBAD_GET,
        XPCBAD_SET,
        XPCBAD_DEL,
        XPCBAD_RES,
        XPCUNOPER_GET,
        XPCUNOPER_SET,
        XPCUNOPER_DEL,
        XPCUNOPER_RES
    }
}
