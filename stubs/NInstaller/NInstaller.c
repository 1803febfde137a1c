/*
 * Stand-in for the native NInstaller library (see README, "Stand-ins"), built into libNInstaller.so
 * by 002_Installer/Installer.csproj and copied beside every program and test that loads it.
 *
 * Strings in: the [DllImport] declarations use CharSet.Auto, which Mono marshals as NUL-terminated
 * UTF-8 (char *). Strings out: malloc'd NUL-terminated UTF-8, read by Neurotec.NCore.GetString and
 * released by Neurotec.NCore.Free through NFree below (same library, same allocator). An out
 * string is set to NULL first and stays NULL on failure.
 * Results: 0 succeeds; negative codes fail (their names are in stubs/Neurotec/NCore.cs);
 * NServiceExists answers 1 when the service is there, 0 when it is not.
 * Services: one line "name\tpath\tdescription" each, in the file named by the environment variable
 * NINSTALLER_SERVICES, else $HOME/.ninstaller-services.
 * NGenerateId: a 64-bit FNV-1a hash of the serial number and this machine's id (/etc/machine-id,
 * else the host name); an id-generator path, when given, must exist.
 * The licence and trial server is not here: NTestTrialServer, NActivateOnline and the deactivation
 * IDs always refuse with N_E_SERVER_UNAVAILABLE.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define N_OK 0
#define N_E_FAILED -1
#define N_E_ARGUMENT_NULL -2
#define N_E_ARGUMENT -3
#define N_E_IO -4
#define N_E_NOT_FOUND -5
#define N_E_ALREADY_EXISTS -6
#define N_E_SERVER_UNAVAILABLE -7

static char * NewString(const char * value)
{
	char * s = malloc(strlen(value) + 1);
	if (s)
	{
		strcpy(s, value);
	}
	return s;
}

void NFree(void * ptr)
{
	free(ptr);
}

/* Services */

static void ServicesFile(char * buf, size_t size)
{
	const char * file = getenv("NINSTALLER_SERVICES");
	const char * home = getenv("HOME");
	if (file && *file) snprintf(buf, size, "%s", file);
	else snprintf(buf, size, "%s/.ninstaller-services", home ? home : ".");
}

static int BadField(const char * s)
{
	return strpbrk(s, "\t\r\n") != NULL;
}

/* Looks for the line of the service; with 'without' set, writes every other line there. */
static int FindService(const char * name, FILE * without)
{
	char file[4096], line[8192];
	size_t len = strlen(name);
	int found = 0;
	FILE * f;
	ServicesFile(file, sizeof(file));
	f = fopen(file, "r");
	if (!f) return 0;
	while (fgets(line, sizeof(line), f))
	{
		if (strncmp(line, name, len) == 0 && line[len] == '\t') found = 1;
		else if (without) fputs(line, without);
	}
	fclose(f);
	return found;
}

int NRegisterService(const char * name, const char * path, const char * description)
{
	char file[4096];
	FILE * f;
	if (!name || !path) return N_E_ARGUMENT_NULL;
	if (!*name || BadField(name) || BadField(path) || (description && BadField(description))) return N_E_ARGUMENT;
	if (FindService(name, NULL)) return N_E_ALREADY_EXISTS;
	ServicesFile(file, sizeof(file));
	f = fopen(file, "a");
	if (!f) return N_E_IO;
	fprintf(f, "%s\t%s\t%s\n", name, path, description ? description : "");
	return fclose(f) == 0 ? N_OK : N_E_IO;
}

int NUnregisterService(const char * name)
{
	char file[4096], temp[4200];
	FILE * f;
	int found;
	if (!name) return N_E_ARGUMENT_NULL;
	ServicesFile(file, sizeof(file));
	snprintf(temp, sizeof(temp), "%s.tmp", file);
	f = fopen(temp, "w");
	if (!f) return N_E_IO;
	found = FindService(name, f);
	if (fclose(f) != 0 || !found)
	{
		remove(temp);
		return found ? N_E_IO : N_E_NOT_FOUND;
	}
	return rename(temp, file) == 0 ? N_OK : N_E_IO;
}

int NServiceExists(const char * name)
{
	if (!name) return N_E_ARGUMENT_NULL;
	return FindService(name, NULL);
}

/* Functions */

int NTestTrialServer(void)
{
	return N_E_SERVER_UNAVAILABLE;
}

static unsigned long long Fnv1a(unsigned long long hash, const char * s)
{
	for (; *s; s++)
	{
		hash ^= (unsigned char)*s;
		hash *= 1099511628211ULL;
	}
	return hash;
}

int NGenerateId(const char * idGenPath, const char * serialNumber, char ** id)
{
	char machine[256] = "", text[64];
	unsigned long long hash;
	FILE * f;
	if (!id) return N_E_ARGUMENT_NULL;
	*id = NULL;
	if (!serialNumber) return N_E_ARGUMENT_NULL;
	if (!*serialNumber) return N_E_ARGUMENT;
	if (idGenPath && access(idGenPath, F_OK) != 0) return N_E_NOT_FOUND;
	f = fopen("/etc/machine-id", "r");
	if (!f || !fgets(machine, sizeof(machine), f)) gethostname(machine, sizeof(machine) - 1);
	if (f) fclose(f);
	machine[strcspn(machine, "\r\n")] = '\0';
	hash = Fnv1a(Fnv1a(14695981039346656037ULL, serialNumber), "\n");
	hash = Fnv1a(hash, machine);
	snprintf(text, sizeof(text), "%04llX-%04llX-%04llX-%04llX",
		(hash >> 48) & 0xFFFF, (hash >> 32) & 0xFFFF, (hash >> 16) & 0xFFFF, hash & 0xFFFF);
	*id = NewString(text);
	return *id ? N_OK : N_E_FAILED;
}

int NActivateOnline(const char * id, char ** license)
{
	if (license) *license = NULL;
	return N_E_SERVER_UNAVAILABLE;
}

int NGenerateDeactivationId(const char * idGenPath, const char * productName, char ** deactivationId)
{
	if (deactivationId) *deactivationId = NULL;
	return N_E_SERVER_UNAVAILABLE;
}

int NGenerateDeactivationIdForLicense(const char * idGenPath, const char * license, char ** deactivationId)
{
	if (deactivationId) *deactivationId = NULL;
	return N_E_SERVER_UNAVAILABLE;
}
