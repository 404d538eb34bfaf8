/* Stand-in for cdncmn32, the ERP's native DLL: GetFromRegistryExp, which reads a value from the
 * registry. There is no registry here, so it finds nothing and returns NULL (the library then
 * sets no proxy). Built by the library's build as libcdncmn32.so, the name under which Mono
 * finds "cdncmn32.dll". */
#include <stddef.h>

/* The key, the value name and the hive come as BSTRs; the answer is a BSTR, or NULL. */
void *GetFromRegistryExp(const void *key, const void *value, unsigned int mainKey)
{
	(void)key;
	(void)value;
	(void)mainKey;
	return NULL;
}
