// Stand-in for the maker's .NET library LBNetService (licence and model-file service). Every
// licence or certificate check refuses; the lbim file is only remembered for the process.
namespace LBNetService
{
    public enum eCheckState
    {
        eUnCheck = 0,
        eUnLoadDll = 1,
        eCheck = 2
    }

    public class CRevitBimAppProxy
    {
        private string m_strLbimFile;

        public eCheckState CheckAppLicense()
        {
            return eCheckState.eUnCheck;
        }

        public bool GetLbimFile(ref string strPath)
        {
            if (string.IsNullOrEmpty(m_strLbimFile))
            {
                return false;
            }
            strPath = m_strLbimFile;
            return true;
        }

        public bool SetLbimFile(string strPath)
        {
            m_strLbimFile = strPath;
            return true;
        }
    }

    public class CLBNetServiceForSteelRevit
    {
        private static CLBNetServiceForSteelRevit s_Instance;

        public static CLBNetServiceForSteelRevit Instance()
        {
            if (null == s_Instance)
            {
                s_Instance = new CLBNetServiceForSteelRevit();
            }
            return s_Instance;
        }

        public bool CheckSteelRevitCert(bool bAutoDown, bool bSyncModelPath, bool bModifyElemProp)
        {
            // The refusal is all a user would be told; the stand-in says it on stderr.
            System.Console.Error.WriteLine("LBNetService stand-in: the certificate check refuses");
            return false;
        }
    }
}
