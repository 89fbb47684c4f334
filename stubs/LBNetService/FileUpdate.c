/* Stand-in for FileUpdate.dll, the maker's file update service: no update is ever found. */
int CheckFileUpdateExV2(const char *strVersion, const char *strNetModuleDir) { return 0; }
