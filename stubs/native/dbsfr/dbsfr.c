/* Stand-in for the native database layer of 015 (volumes, document moves, log files, database rebuild),
 * loaded by Mono as libdbsfr.so from beside the assemblies. It keeps a real store in plain files under the
 * base directory (environment variable DBSFR_BASE_DIR, else ./sfrdata):
 *   volumes.txt    one volume a line: id, GUID, media type, directory, description (tab-separated)
 *   active.txt     the active volume of each database: database GUID, volume id
 *   documents.txt  the document index written by the rebuild: database GUID, document GUID, volume GUID, size
 *   log/           the log folder; this layer writes log/dbsfr.log
 * Documents are folders <volume directory>/<database GUID>/<document GUID>. Strings are UTF-8; strings handed
 * back are malloc'ed and freed by the caller's marshaller. Functions return 1 on success and 0 on failure. */
#define _GNU_SOURCE
#include <dirent.h>
#include <errno.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/statvfs.h>
#include <time.h>
#include <unistd.h>

#define MAXVOL 256
typedef struct { int id, media; char guid[40], dir[1024], desc[512]; } volume;
typedef struct { char db[64]; int id; } active;

static pthread_mutex_t store_lock = PTHREAD_MUTEX_INITIALIZER;
static char base[1024];

static const char *base_dir(void)
{
    if (!*base) {
        const char *b = getenv("DBSFR_BASE_DIR");
        snprintf(base, sizeof base, "%s", b && *b ? b : "sfrdata");
        mkdir(base, 0777);
    }
    return base;
}

static void store_path(char *out, size_t n, const char *name) { snprintf(out, n, "%s/%s", base_dir(), name); }

static void log_line(const char *fmt, ...)
{
    char path[1200], stamp[32];
    time_t t = time(NULL);
    FILE *f;
    va_list ap;
    store_path(path, sizeof path, "log");
    mkdir(path, 0777);
    strcat(path, "/dbsfr.log");
    if (!(f = fopen(path, "a")))
        return;
    strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&t));
    fprintf(f, "%s ", stamp);
    va_start(ap, fmt);
    vfprintf(f, fmt, ap);
    va_end(ap);
    fputc('\n', f);
    fclose(f);
}

/* Tabs and line breaks would break the store's lines. */
static void clean_copy(char *dst, size_t n, const char *src)
{
    snprintf(dst, n, "%s", src ? src : "");
    for (; *dst; dst++)
        if (*dst == '\t' || *dst == '\n' || *dst == '\r')
            *dst = ' ';
}

static int load_volumes(volume *v)
{
    char path[1200], line[2048];
    int n = 0;
    FILE *f;
    store_path(path, sizeof path, "volumes.txt");
    if (!(f = fopen(path, "r")))
        return 0;
    while (n < MAXVOL && fgets(line, sizeof line, f)) {
        char *fld[5], *s = line;
        int i;
        line[strcspn(line, "\n")] = 0;
        for (i = 0; i < 5; i++)
            fld[i] = strsep(&s, "\t");
        if (!fld[4])
            continue;
        v[n].id = atoi(fld[0]);
        v[n].media = atoi(fld[2]);
        snprintf(v[n].guid, sizeof v[n].guid, "%s", fld[1]);
        snprintf(v[n].dir, sizeof v[n].dir, "%s", fld[3]);
        snprintf(v[n].desc, sizeof v[n].desc, "%s", fld[4]);
        n++;
    }
    fclose(f);
    return n;
}

static int save_volumes(const volume *v, int n)
{
    char path[1200], tmp[1300];
    int i;
    FILE *f;
    store_path(path, sizeof path, "volumes.txt");
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    if (!(f = fopen(tmp, "w")))
        return 0;
    for (i = 0; i < n; i++)
        fprintf(f, "%d\t%s\t%d\t%s\t%s\n", v[i].id, v[i].guid, v[i].media, v[i].dir, v[i].desc);
    return fclose(f) == 0 && rename(tmp, path) == 0;
}

static int load_active(active *a)
{
    char path[1200], line[256];
    int n = 0;
    FILE *f;
    store_path(path, sizeof path, "active.txt");
    if (!(f = fopen(path, "r")))
        return 0;
    while (n < MAXVOL && fgets(line, sizeof line, f))
        if (sscanf(line, "%63[^\t]\t%d", a[n].db, &a[n].id) == 2)
            n++;
    fclose(f);
    return n;
}

static int save_active(const active *a, int n)
{
    char path[1200];
    int i;
    FILE *f;
    store_path(path, sizeof path, "active.txt");
    if (!(f = fopen(path, "w")))
        return 0;
    for (i = 0; i < n; i++)
        fprintf(f, "%s\t%d\n", a[i].db, a[i].id);
    return fclose(f) == 0;
}

static volume *find_id(volume *v, int n, int id)
{
    for (int i = 0; i < n; i++)
        if (v[i].id == id)
            return &v[i];
    return NULL;
}

static volume *find_guid(volume *v, int n, const char *guid)
{
    for (int i = 0; guid && i < n; i++)
        if (strcasecmp(v[i].guid, guid) == 0)
            return &v[i];
    return NULL;
}

static int is_dir(const char *p)
{
    struct stat st;
    return stat(p, &st) == 0 && S_ISDIR(st.st_mode);
}

static int make_dirs(const char *dir)
{
    char p[1024];
    snprintf(p, sizeof p, "%s", dir);
    for (char *s = p + 1; *s; s++)
        if (*s == '/') {
            *s = 0;
            mkdir(p, 0777);
            *s = '/';
        }
    return mkdir(p, 0777) == 0 || is_dir(p);
}

/* Calls fn for every entry of dir except . and ..; stops and returns 0 when fn does. */
static int each_entry(const char *dir, int (*fn)(const char *path, const char *name, void *ctx), void *ctx)
{
    DIR *d = opendir(dir);
    struct dirent *e;
    char path[2048];
    int ok = 1;
    if (!d)
        return 1;
    while (ok && (e = readdir(d)))
        if (strcmp(e->d_name, ".") && strcmp(e->d_name, "..")) {
            snprintf(path, sizeof path, "%s/%s", dir, e->d_name);
            ok = fn(path, e->d_name, ctx);
        }
    closedir(d);
    return ok;
}

static int remove_tree(const char *path, const char *name, void *ctx)
{
    if (is_dir(path)) {
        each_entry(path, remove_tree, NULL);
        return rmdir(path) == 0;
    }
    return unlink(path) == 0;
}

static int copy_tree(const char *from, const char *to);

static int copy_entry(const char *path, const char *name, void *to)
{
    char dst[2048];
    snprintf(dst, sizeof dst, "%s/%s", (const char *)to, name);
    return copy_tree(path, dst);
}

static int copy_tree(const char *from, const char *to)
{
    char buf[65536];
    size_t k;
    int ok;
    FILE *in, *out;
    if (is_dir(from))
        return make_dirs(to) && each_entry(from, copy_entry, (void *)to);
    if (!(in = fopen(from, "rb")))
        return 0;
    if (!(out = fopen(to, "wb"))) {
        fclose(in);
        return 0;
    }
    while ((k = fread(buf, 1, sizeof buf, in)) > 0)
        if (fwrite(buf, 1, k, out) != k)
            break;
    ok = !ferror(in) && !ferror(out);
    fclose(in);
    return (fclose(out) == 0) && ok;
}

static int add_size(const char *path, const char *name, void *total)
{
    struct stat st;
    if (is_dir(path))
        return each_entry(path, add_size, total);
    if (stat(path, &st) == 0)
        *(long long *)total += st.st_size;
    return 1;
}

static long long dir_size(const char *dir)
{
    long long total = 0;
    each_entry(dir, add_size, &total);
    return total;
}

static int has_entries(const char *path, const char *name, void *found)
{
    *(int *)found = 1;
    return 0;
}

static int volume_used(const volume *vol, const active *a, int na)
{
    int found = 0;
    for (int i = 0; i < na; i++)
        if (a[i].id == vol->id)
            return 1;
    each_entry(vol->dir, has_entries, &found);
    return found;
}

/* A growing malloc'ed string handed back to the caller. */
typedef struct { char *s; size_t len, cap; } text;

static void put(text *t, const char *fmt, ...)
{
    va_list ap;
    int k;
    va_start(ap, fmt);
    k = vsnprintf(NULL, 0, fmt, ap);
    va_end(ap);
    if (t->len + k + 1 > t->cap) {
        t->cap = (t->len + k + 1) * 2;
        t->s = realloc(t->s, t->cap);
    }
    va_start(ap, fmt);
    vsnprintf(t->s + t->len, k + 1, fmt, ap);
    va_end(ap);
    t->len += k;
}

static void put_xml(text *t, const char *s)
{
    for (; *s; s++)
        switch (*s) {
        case '&': put(t, "&amp;"); break;
        case '<': put(t, "&lt;"); break;
        case '>': put(t, "&gt;"); break;
        case '"': put(t, "&quot;"); break;
        default: put(t, "%c", *s);
        }
}

static char *done_text(text *t)
{
    if (!t->s)
        put(t, "");
    return t->s;
}

int dbGetBaseDirectory(char **out)
{
    *out = strdup(base_dir());
    return 1;
}

int dbGetVolumesInfoXML(char **out)
{
    volume v[MAXVOL];
    active a[MAXVOL];
    text t = {0};
    pthread_mutex_lock(&store_lock);
    int n = load_volumes(v), na = load_active(a);
    put(&t, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<Volumes>\n");
    for (int i = 0; i < n; i++) {
        struct statvfs fs;
        int available = is_dir(v[i].dir) && access(v[i].dir, W_OK) == 0;
        long long diskFree = available && statvfs(v[i].dir, &fs) == 0 ? (long long)fs.f_bavail * fs.f_frsize : 0;
        put(&t, "  <Volume GUID=\"%s\" ID=\"%d\" Description=\"", v[i].guid, v[i].id);
        put_xml(&t, v[i].desc);
        put(&t, "\" Use=\"%d\" Directory=\"", volume_used(&v[i], a, na));
        put_xml(&t, v[i].dir);
        put(&t, "\" MediaType=\"%d\" Availability=\"%d\" DiskFree=\"%lld\" Flags=\"0\" />\n", v[i].media, available, diskFree);
    }
    put(&t, "</Volumes>\n");
    pthread_mutex_unlock(&store_lock);
    *out = done_text(&t);
    return 1;
}

/* Writes up to max ids and returns how many volumes there are. */
int dbGetVolumeIDs(int *ids, int max)
{
    volume v[MAXVOL];
    pthread_mutex_lock(&store_lock);
    int n = load_volumes(v);
    pthread_mutex_unlock(&store_lock);
    for (int i = 0; i < n && i < max; i++)
        ids[i] = v[i].id;
    return n;
}

int dbIsVolumeUsed(int id, int *used)
{
    volume v[MAXVOL], *vol;
    active a[MAXVOL];
    pthread_mutex_lock(&store_lock);
    int n = load_volumes(v), na = load_active(a);
    if ((vol = find_id(v, n, id)))
        *used = volume_used(vol, a, na);
    pthread_mutex_unlock(&store_lock);
    return vol != NULL;
}

int dbGetVolumePath(int id, char **out)
{
    volume v[MAXVOL], *vol;
    pthread_mutex_lock(&store_lock);
    vol = find_id(v, load_volumes(v), id);
    *out = strdup(vol ? vol->dir : "");
    pthread_mutex_unlock(&store_lock);
    return vol != NULL;
}

int dbAddVolume(const char *guid, char **guidOut, const char *desc, const char *dir, int media)
{
    volume v[MAXVOL];
    int ok = 0;
    pthread_mutex_lock(&store_lock);
    int n = load_volumes(v), id = 0;
    if (n < MAXVOL && dir && *dir && make_dirs(dir) && !(guid && *guid && find_guid(v, n, guid))) {
        for (int i = 0; i < n; i++)
            if (v[i].id > id)
                id = v[i].id;
        v[n].id = id + 1;
        v[n].media = media;
        if (guid && *guid)
            clean_copy(v[n].guid, sizeof v[n].guid, guid);
        else {
            unsigned char r[16] = {0};
            FILE *f = fopen("/dev/urandom", "rb");
            if (f) {
                if (fread(r, 1, 16, f) != 16)
                    r[0] ^= (unsigned char)time(NULL);
                fclose(f);
            }
            r[6] = (r[6] & 0x0f) | 0x40;
            r[8] = (r[8] & 0x3f) | 0x80;
            snprintf(v[n].guid, sizeof v[n].guid, "{%02X%02X%02X%02X-%02X%02X-%02X%02X-%02X%02X-%02X%02X%02X%02X%02X%02X}",
                     r[0], r[1], r[2], r[3], r[4], r[5], r[6], r[7], r[8], r[9], r[10], r[11], r[12], r[13], r[14], r[15]);
        }
        clean_copy(v[n].dir, sizeof v[n].dir, dir);
        clean_copy(v[n].desc, sizeof v[n].desc, desc);
        if ((ok = save_volumes(v, n + 1)))
            log_line("volume %d %s added: %s", v[n].id, v[n].guid, v[n].dir);
    }
    *guidOut = strdup(ok ? v[n].guid : (guid ? guid : ""));
    pthread_mutex_unlock(&store_lock);
    return ok;
}

int dbChangeVolumeInfo(const char *guid, const char *desc, const char *dir, int media)
{
    volume v[MAXVOL], *vol;
    int ok = 0;
    pthread_mutex_lock(&store_lock);
    int n = load_volumes(v);
    if ((vol = find_guid(v, n, guid)) && dir && *dir && make_dirs(dir)) {
        clean_copy(vol->desc, sizeof vol->desc, desc);
        clean_copy(vol->dir, sizeof vol->dir, dir);
        vol->media = media;
        if ((ok = save_volumes(v, n)))
            log_line("volume %d %s changed: %s", vol->id, vol->guid, vol->dir);
    }
    pthread_mutex_unlock(&store_lock);
    return ok;
}

/* A volume that is in use (active for a database, or holding documents) stays. */
int dbRemoveVolume(int id)
{
    volume v[MAXVOL], *vol;
    active a[MAXVOL];
    int ok = 0;
    pthread_mutex_lock(&store_lock);
    int n = load_volumes(v), na = load_active(a);
    if ((vol = find_id(v, n, id)) && !volume_used(vol, a, na)) {
        *vol = v[n - 1];
        if ((ok = save_volumes(v, n - 1)))
            log_line("volume %d removed", id);
    }
    pthread_mutex_unlock(&store_lock);
    return ok;
}

int dbGetActiveVolume(const char *db, int *id)
{
    active a[MAXVOL];
    int ok = 0;
    pthread_mutex_lock(&store_lock);
    int na = load_active(a);
    for (int i = 0; i < na && !ok; i++)
        if (db && strcasecmp(a[i].db, db) == 0) {
            *id = a[i].id;
            ok = 1;
        }
    pthread_mutex_unlock(&store_lock);
    return ok;
}

int dbSetActiveVolume(const char *db, int id)
{
    volume v[MAXVOL];
    active a[MAXVOL];
    int ok = 0, i;
    pthread_mutex_lock(&store_lock);
    int n = load_volumes(v), na = load_active(a);
    if (db && *db && find_id(v, n, id)) {
        for (i = 0; i < na && strcasecmp(a[i].db, db); i++)
            ;
        if (i < MAXVOL) {
            clean_copy(a[i].db, sizeof a[i].db, db);
            a[i].id = id;
            if ((ok = save_active(a, i == na ? na + 1 : na)))
                log_line("database %s: active volume %d", db, id);
        }
    }
    pthread_mutex_unlock(&store_lock);
    return ok;
}

static void add_name(text *list, const char *name)
{
    size_t k = strlen(name);
    for (const char *s = list->s; s && *s; s = strchr(s, '\n') + 1)
        if (strncmp(s, name, k) == 0 && s[k] == '\n')
            return;
    put(list, "%s\n", name);
}

static int add_database(const char *path, const char *name, void *list)
{
    if (is_dir(path))
        add_name(list, name);
    return 1;
}

/* The databases of the store: those with an active volume and those with a folder on a volume. */
int dbGetDatabaseGUIDs(char **out)
{
    volume v[MAXVOL];
    active a[MAXVOL];
    text t = {0};
    pthread_mutex_lock(&store_lock);
    int n = load_volumes(v), na = load_active(a);
    for (int i = 0; i < na; i++)
        add_name(&t, a[i].db);
    for (int i = 0; i < n; i++)
        each_entry(v[i].dir, add_database, &t);
    pthread_mutex_unlock(&store_lock);
    *out = done_text(&t);
    return 1;
}

/* ---- moving documents between volumes: copy, then roll back or commit ---- */

static void doc_path(char *out, size_t n, const volume *vol, const char *db, const char *doc)
{
    snprintf(out, n, "%s/%s/%s", vol->dir, db, doc);
}

/* Copies each document folder from the volume that holds it to the target volume and checks the copy's size. */
int FirstStep(const char *db, const char **docs, int count, const char *volTo)
{
    volume v[MAXVOL], *to;
    char src[2048], dst[2048];
    int ok;
    pthread_mutex_lock(&store_lock);
    int n = load_volumes(v);
    ok = db && (to = find_guid(v, n, volTo)) != NULL;
    for (int d = 0; ok && d < count; d++) {
        int found = 0;
        doc_path(dst, sizeof dst, to, db, docs[d]);
        for (int i = 0; i < n && !found; i++) {
            doc_path(src, sizeof src, &v[i], db, docs[d]);
            found = &v[i] != to && is_dir(src);
        }
        if (found && is_dir(dst))
            remove_tree(dst, docs[d], NULL);
        ok = found && copy_tree(src, dst) && dir_size(src) == dir_size(dst);
        log_line("database %s: document %s %s to %s", db, docs[d], ok ? "copied" : "not copied", volTo);
    }
    pthread_mutex_unlock(&store_lock);
    return ok;
}

/* Deletes the copies of the documents from the volume they were copied to. */
int Rollback(const char *db, const char **docs, int count, const char *volFrom)
{
    volume v[MAXVOL], *from;
    char path[2048];
    int ok;
    pthread_mutex_lock(&store_lock);
    ok = db && (from = find_guid(v, load_volumes(v), volFrom)) != NULL;
    for (int d = 0; ok && d < count; d++) {
        doc_path(path, sizeof path, from, db, docs[d]);
        if (is_dir(path))
            ok = remove_tree(path, docs[d], NULL);
        log_line("database %s: copy of document %s on %s rolled back", db, docs[d], volFrom);
    }
    pthread_mutex_unlock(&store_lock);
    return ok;
}

/* The documents stay on the target volume only: their folders on every other volume are deleted. */
int Commit(const char *db, const char **docs, int count, const char *volTo)
{
    volume v[MAXVOL], *to;
    char path[2048];
    int ok;
    pthread_mutex_lock(&store_lock);
    int n = load_volumes(v);
    ok = db && (to = find_guid(v, n, volTo)) != NULL;
    for (int d = 0; ok && d < count; d++) {
        doc_path(path, sizeof path, to, db, docs[d]);
        ok = is_dir(path);
        for (int i = 0; ok && i < n; i++) {
            doc_path(path, sizeof path, &v[i], db, docs[d]);
            if (&v[i] != to && is_dir(path))
                ok = remove_tree(path, docs[d], NULL);
        }
        log_line("database %s: document %s %s to %s", db, docs[d], ok ? "moved" : "not moved", volTo);
    }
    pthread_mutex_unlock(&store_lock);
    return ok;
}

/* ---- log files ---- */

static int add_log(const char *path, const char *name, void *t)
{
    size_t k = strlen(name);
    if (k > 4 && strcmp(name + k - 4, ".log") == 0)
        put(t, "%s\n", path);
    return 1;
}

/* The log files of the log folder, one path a line. */
int logGetXVLogFiles(char **out)
{
    char dir[1200];
    text t = {0};
    store_path(dir, sizeof dir, "log");
    each_entry(dir, add_log, &t);
    *out = done_text(&t);
    return 1;
}

/* The content of the current (last written) log file. */
int logReadCurrentLogFileContent(char **out)
{
    char *list = NULL, *line, *s, *current = NULL;
    time_t newest = 0;
    text t = {0};
    struct stat st;
    logGetXVLogFiles(&list);
    for (s = list; (line = strsep(&s, "\n"));)
        if (*line && stat(line, &st) == 0 && (!current || st.st_mtime >= newest)) {
            current = line;
            newest = st.st_mtime;
        }
    FILE *f = current ? fopen(current, "r") : NULL;
    if (f) {
        char buf[4096];
        size_t k;
        while ((k = fread(buf, 1, sizeof buf - 1, f)) > 0) {
            buf[k] = 0;
            put(&t, "%s", buf);
        }
        fclose(f);
    }
    free(list);
    *out = done_text(&t);
    return current != NULL;
}

/* ---- the database rebuild: the document index is written anew from the volumes, in the background ---- */

typedef struct {
    pthread_mutex_t lock;
    pthread_t thread;
    int running, stop, started;
    int entry, entries, volume, volumes;
} init_module;

static init_module module = {PTHREAD_MUTEX_INITIALIZER};

void *InitInstance(void)
{
    return &module;
}

/* The documents of a volume, one "database<TAB>document" a line. */
static int add_doc(const char *path, const char *name, void *t)
{
    text *docs = t;
    if (is_dir(path))
        put(docs, "%s\n", name);
    return 1;
}

static int add_db_docs(const char *path, const char *name, void *t)
{
    text *docs = t, found = {0};
    if (*name != '.' && is_dir(path)) {
        each_entry(path, add_doc, &found);
        for (char *s = found.s, *doc; s && (doc = strsep(&s, "\n")) && *doc;)
            put(docs, "%s\t%s\n", name, doc);
        free(found.s);
    }
    return 1;
}

static void *rebuild(void *arg)
{
    init_module *m = arg;
    volume v[MAXVOL];
    text index = {0};
    char path[1200], tmp[1300], docdir[4096];
    int n, stopped = 0;
    pthread_mutex_lock(&store_lock);
    n = load_volumes(v);
    pthread_mutex_unlock(&store_lock);
    pthread_mutex_lock(&m->lock);
    m->volumes = n;
    pthread_mutex_unlock(&m->lock);
    for (int i = 0; i < n && !stopped; i++) {
        text docs = {0};
        int count = 0;
        each_entry(v[i].dir, add_db_docs, &docs);
        for (char *s = docs.s; s && *s; s = strchr(s, '\n') + 1)
            count++;
        pthread_mutex_lock(&m->lock);
        m->entries = count;
        m->entry = 0;
        pthread_mutex_unlock(&m->lock);
        for (char *s = docs.s, *line; !stopped && s && (line = strsep(&s, "\n")) && *line;) {
            char *doc = strchr(line, '\t');
            *doc++ = 0;
            snprintf(docdir, sizeof docdir, "%s/%s/%s", v[i].dir, line, doc);
            put(&index, "%s\t%s\t%s\t%lld\n", line, doc, v[i].guid, dir_size(docdir));
            usleep(10000); /* a background job: leave the disks to the service between entries */
            pthread_mutex_lock(&m->lock);
            m->entry++;
            stopped = m->stop;
            pthread_mutex_unlock(&m->lock);
        }
        free(docs.s);
        if (!stopped) {
            pthread_mutex_lock(&m->lock);
            m->volume++;
            stopped = m->stop;
            pthread_mutex_unlock(&m->lock);
        }
    }
    if (!stopped) {
        FILE *f;
        store_path(path, sizeof path, "documents.txt");
        snprintf(tmp, sizeof tmp, "%s.tmp", path);
        if ((f = fopen(tmp, "w"))) {
            fputs(done_text(&index), f);
            if (fclose(f) == 0)
                rename(tmp, path);
        }
    }
    log_line("rebuild %s: %d of %d volumes", stopped ? "stopped" : "finished", m->volume, m->volumes);
    free(index.s);
    pthread_mutex_lock(&m->lock);
    m->running = 0;
    pthread_mutex_unlock(&m->lock);
    return NULL;
}

/* Starts the rebuild in the background; 0 when one runs already. */
int BeginRebuild(void *p)
{
    init_module *m = p;
    int ok = 0;
    pthread_mutex_lock(&m->lock);
    if (!m->running) {
        if (m->started)
            pthread_join(m->thread, NULL);
        m->entry = m->entries = m->volume = m->volumes = 0;
        m->stop = 0;
        ok = m->running = m->started = pthread_create(&m->thread, NULL, rebuild, m) == 0;
    }
    pthread_mutex_unlock(&m->lock);
    return ok;
}

/* Notes in the log whether the rebuild is under way. */
void AfterRebuild(void *p)
{
    init_module *m = p;
    pthread_mutex_lock(&m->lock);
    int running = m->running;
    pthread_mutex_unlock(&m->lock);
    log_line("rebuild %s", running ? "running" : "not running");
}

/* Asks a running rebuild to stop and waits until it has. */
void StopRebuild(void *p)
{
    init_module *m = p;
    pthread_mutex_lock(&m->lock);
    int started = m->started;
    m->stop = 1;
    m->started = 0;
    pthread_mutex_unlock(&m->lock);
    if (started)
        pthread_join(m->thread, NULL);
}

int GetRebuildProgress(void *p, int *entry, int *entries, int *volume, int *volumes)
{
    init_module *m = p;
    pthread_mutex_lock(&m->lock);
    *entry = m->entry;
    *entries = m->entries;
    *volume = m->volume;
    *volumes = m->volumes;
    pthread_mutex_unlock(&m->lock);
    return 1;
}
