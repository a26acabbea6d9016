namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// Form factor codes of the installation and template requests of the older SDK.
    /// </summary>
    public enum Installation_FormFactorCode
    {
        BELTETRA = 1,
        AESDK = 2,
        BKO = 3,
        BT = 4,
        Chip5 = 5,
        E355 = 6,
        EG20 = 7,
        PED = 8,
        SERIALCOM = 9,
        Verifone = 10,
        Verifone_Package = 11,
        InstallAPKToBELTETRA = 12
    }
}
