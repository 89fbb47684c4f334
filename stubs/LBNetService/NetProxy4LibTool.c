/* Stand-in for NetProxy4LibTool.dll, the maker's sign-in and licence service proxy: the service
   starts and closes, but the certificate check always refuses, nobody ever signs in, no update
   and no link is offered. */
static int s_bStarted;

int StartNetService(const char *szVersion) { s_bStarted = 1; return 1; }
void StartMsgService(void) { }
int CloseNetService(void) { int bWas = s_bStarted; s_bStarted = 0; return bWas; }
int CheckCertFile(const char *szVersion) { return 0; }
void Logout(void) { }
void CheckUpdate4App(int bCheckByManual) { }
int ShowChangeAccountDlg(void) { return 0; }
int OpenHyperLink(int nLinkType) { return 0; }
void MP_SetLubanNetProcessMainWnd(void *hWnd) { }
int OnAccBarCustomMsg(void *wparam, void *lparam) { return 0; }
