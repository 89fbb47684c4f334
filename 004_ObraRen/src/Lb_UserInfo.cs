/*
 * Defines a user-kind enum and a plain data class whose public fields receive the JSON user-info
 * reply from the pipe.
 */
namespace ObraRen
{
    public enum LB_USER_TYPE
    {
        UNKNOW_USER = 0,
        PERSON_USER = 1,
        CORP_USER = 2
    }

    public class Lb_UserInfo
    {
        public string strNickName;
        public string strUserName;
        public LB_USER_TYPE nUserType;
        public uint nServiceCount;
        public bool bOnlineService;
        public string strVipServiceDetail;
        public string strCorpServiceDetail;
    }
}
