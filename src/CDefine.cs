public class CDefine
{
    public enum eGAMESTATE
    {
        eGAMESTATE_WAITING,
        eGAMESTATE_PAGE_ADVERTISEMENT,
        eGAMESTATE_PAGE_1,
        eGAMESTATE_PAGE_2,
        eGAMESTATE_PAGE_3,
        eGAMESTATE_PAGE_4,
        eGAMESTATE_PAGE_5,
        eGAMESTATE_PAGE_DIMN,
        eGAMESTATE_PAGE_DIALOG,
    }

    public static eGAMESTATE CurState = eGAMESTATE.eGAMESTATE_WAITING;

    public static string strMachineID = "";

    // Set once the gun sensor is ready; Game_Mgr then takes the loading page down.
    public static bool bSensorLoadSwitch = false;
}
