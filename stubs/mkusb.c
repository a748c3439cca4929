/* A stand-in for the spectrometer and its USB driver library mkusb.dll, which can't be had here.
 * Each file in $MKUSB_DEVICES (else ./devices) is one plugged-in device: see README.md. */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define MAX 16
#define NM 2048

typedef struct {
	char sn[64];
	int n, code[256], strength, hasTemp, nm, len;
	float val[256], temp, sp[NM];
} Reading;

typedef struct {
	char name[64], sn[64];
	int open, key, captured;
	Reading last, dark;
} Device;

static Device dev[MAX];
static Reading now;
static char line[65536];
static int cnt, monitor, walk = -1;

static const char *folder(void)
{
	const char *d = getenv("MKUSB_DEVICES");
	return d ? d : "devices";
}

static int byName(const void *a, const void *b) { return strcmp(a, b); }

/* The sorted names of the device files now in the folder. */
static int list(char names[MAX][64])
{
	DIR *d = opendir(folder());
	struct dirent *e;
	struct stat st;
	int n = 0;
	if (!d)
		return 0;
	while (n < MAX && (e = readdir(d))) {
		snprintf(line, sizeof line, "%s/%s", folder(), e->d_name);
		if (e->d_name[0] != '.' && !stat(line, &st) && S_ISREG(st.st_mode))
			snprintf(names[n++], 64, "%s", e->d_name);
	}
	closedir(d);
	qsort(names, n, 64, byName);
	return n;
}

/* Reads a device's file into r; 0 when the file is gone. */
static int load(const char *name, Reading *r)
{
	FILE *f;
	char key[64], *p;
	snprintf(line, sizeof line, "%s/%s", folder(), name);
	if (!(f = fopen(line, "r")))
		return 0;
	memset(r, 0, sizeof *r);
	r->strength = -1;
	while (fgets(line, sizeof line, f)) {
		int k = 0;
		if (sscanf(line, "%63s %n", key, &k) < 1)
			continue;
		p = line + k;
		if (!strcmp(key, "sn"))
			sscanf(p, "%63[^\r\n]", r->sn);
		else if (!strcmp(key, "temp"))
			r->hasTemp = sscanf(p, "%f", &r->temp) == 1;
		else if (!strcmp(key, "strength"))
			r->strength = atoi(p);
		else if (!strcmp(key, "spectrum"))
			for (r->nm = strtol(p, &p, 10), r->len = 0; r->len < NM; r->len++) {
				char *q;
				r->sp[r->len] = strtof(p, &q);
				if (q == p)
					break;
				p = q;
			}
		else if (r->n < 256) {
			r->code[r->n] = atoi(key);
			r->val[r->n++] = strtof(p, 0);
		}
	}
	fclose(f);
	return 1;
}

static Device *get(int i) { return i >= 0 && i < cnt && dev[i].open ? &dev[i] : 0; }

static int find(const char *s, int bySn)
{
	for (int i = 0; i < cnt; i++)
		if (!strcmp(bySn ? dev[i].sn : dev[i].name, s))
			return i;
	return -1;
}

static int openDevice(int i)
{
	if (i >= 0) {
		dev[i].open = 1;
		dev[i].key = dev[i].captured = dev[i].dark.len = 0;
	}
	return i;
}

static float *value(Reading *r, int code)
{
	for (int j = 0; j < r->n; j++)
		if (r->code[j] == code)
			return &r->val[j];
	return 0;
}

unsigned int mk_version(void) { return 0x100; }

void mk_Close(void)
{
	memset(dev, 0, sizeof dev);
	cnt = 0;
	walk = -1;
}

int mk_SpDevScan(void)
{
	char names[MAX][64];
	mk_Close();
	cnt = list(names);
	for (int i = 0; i < cnt; i++) {
		strcpy(dev[i].name, names[i]);
		if (load(names[i], &now))
			strcpy(dev[i].sn, now.sn);
	}
	return cnt > 0;
}

int mk_Init(int isMonitor, int msec)
{
	monitor = isMonitor;
	mk_SpDevScan();
	return 1;
}

int mk_IsUpdate(void)
{
	char names[MAX][64];
	int n = list(names);
	if (!monitor)
		return 0;
	for (int i = 0; i < n && n == cnt; i++)
		if (strcmp(names[i], dev[i].name))
			return 1;
	return n != cnt;
}

int mk_GetDeviceCnt(void) { return cnt; }

int mk_FindNext(char *name)
{
	if (walk < 0 || walk >= cnt)
		return 0;
	strcpy(name, dev[walk++].name);
	return 1;
}

int mk_FindFirst(char *name)
{
	walk = 0;
	return mk_FindNext(name);
}

int mk_FindClose(void)
{
	walk = -1;
	return 1;
}

int mk_GetOptSnByName(const char *name, char *sn)
{
	int i = find(name, 0);
	if (i >= 0)
		strcpy(sn, dev[i].sn);
	return i;
}

int mk_OpenSpDev(const char *name) { return openDevice(find(name, 0)); }

int mk_OpenSpDev_OptSn(const char *sn) { return openDevice(find(sn, 1)); }

int mk_CloseSpDev(int i)
{
	Device *d = get(i);
	if (!d)
		return 0;
	d->open = 0;
	return 1;
}

int mk_Msr_Dark(int i)
{
	Device *d = get(i);
	if (!d || !load(d->name, &now) || !now.len)
		return 0;
	d->dark = now;
	return 1;
}

int mk_Msr_Capture(int i, unsigned short isAuto, unsigned short ExpTime)
{
	Device *d = get(i);
	float *expTime;
	if (!d || !load(d->name, &now))
		return 0;
	for (int j = 0; j < now.len; j++) {
		int k = now.nm + j - d->dark.nm;
		if (k >= 0 && k < d->dark.len)
			now.sp[j] -= d->dark.sp[k];
	}
	if (!isAuto) {
		if (!(expTime = value(&now, 1025)) && now.n < 256) {
			now.code[now.n] = 1025;
			expTime = &now.val[now.n++];
		}
		if (expTime)
			*expTime = ExpTime;
	}
	d->last = now;
	d->captured = 1;
	return 1;
}

int mk_GetData(int i, int type, float *data)
{
	Device *d = get(i);
	float *v = d && d->captured ? value(&d->last, type) : 0;
	if (v)
		*data = *v;
	return v != 0;
}

static int range(int i, int str, int stp, float *data, int flux)
{
	Device *d = get(i);
	Reading *r = d ? &d->last : 0;
	if (!d || !d->captured || str > stp || str < r->nm || stp >= r->nm + r->len)
		return 0;
	for (int nm = str; nm <= stp; nm++)
		data[nm - str] = flux ? r->sp[nm - r->nm] * nm * 1e-3 / 0.119627 : r->sp[nm - r->nm];
	return 1;
}

int mk_GetSpectrum(int i, int str, int stp, float *data) { return range(i, str, stp, data, 0); }

int mk_GetMicroMole(int i, int str, int stp, float *data) { return range(i, str, stp, data, 1); }

int mk_GetOptSn(int i, char *sn)
{
	Device *d = get(i);
	if (!d)
		return 0;
	strcpy(sn, d->sn);
	return 1;
}

int mk_lv_GetOptSn(int i, char *sn) { return mk_GetOptSn(i, sn); }

int mk_lv_SetOptSn(int i, const char *sn)
{
	Device *d = get(i);
	if (!d)
		return 0;
	snprintf(d->sn, 64, "%s", sn);
	return 1;
}

int mk_GetLightStrnegth(int i)
{
	Device *d = get(i);
	return d && d->captured ? d->last.strength : -1;
}

int mk_Peri_GetTemp(int i, float *data)
{
	Device *d = get(i);
	if (!d || !load(d->name, &now) || !now.hasTemp)
		return 0;
	data[0] = now.temp;
	return 1;
}

static int key(int i, int on)
{
	Device *d = get(i);
	if (!d)
		return 0;
	d->key = on;
	return 1;
}

int mk_Peri_KeyEnable(int i) { return key(i, 1); }

int mk_Peri_KeyDisable(int i) { return key(i, 0); }

int mk_Peri_KeyClear(int i)
{
	Device *d = get(i);
	return d && d->key;
}
