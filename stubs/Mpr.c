/* Stand-in for Windows' Mpr.dll, built as libMpr.so so that Mono finds it for
   DllImport("Mpr.dll") in NetworkConnection.cs. A network share is a folder on
   this machine: WNetUseConnection connects to it when it exists (backslashes
   read as slashes) and remembers its name; user name and password are not
   checked. WNetCancelConnection2 forgets a connected name. */
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define NO_ERROR 0
#define ERROR_BAD_NET_NAME 67
#define ERROR_NOT_CONNECTED 2250

typedef struct
{
	int scope, resourceType, displayType, usage;
	const char *localName, *remoteName, *comment, *provider;
} NetResource;

typedef struct Connection
{
	char *name;
	struct Connection *next;
} Connection;

static Connection *connections;

int WNetUseConnection(void *owner, NetResource *resource, const char *password, const char *userId,
	int flags, const char *accessName, const char *bufferSize, int *result)
{
	char *path = strdup(resource->remoteName), *p;
	struct stat info;
	int isFolder;
	Connection *connection;

	for (p = path; *p; p++)
		if (*p == '\\')
			*p = '/';
	isFolder = stat(path, &info) == 0 && S_ISDIR(info.st_mode);
	free(path);
	if (!isFolder)
		return ERROR_BAD_NET_NAME;

	connection = malloc(sizeof *connection);
	connection->name = strdup(resource->remoteName);
	connection->next = connections;
	connections = connection;
	return NO_ERROR;
}

int WNetCancelConnection2(const char *name, int flags, int force)
{
	Connection **link, *connection;

	for (link = &connections; *link; link = &(*link)->next)
		if (strcmp((*link)->name, name) == 0)
		{
			connection = *link;
			*link = connection->next;
			free(connection->name);
			free(connection);
			return NO_ERROR;
		}
	return ERROR_NOT_CONNECTED;
}
