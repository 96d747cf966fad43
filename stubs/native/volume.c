/* Stand-in for kernel32's GetVolumeInformation: the serial of the file system holding rootPath (the current directory's when empty). */
#include <sys/stat.h>
#include <sys/statvfs.h>

int GetVolumeInformation(const char *rootPath, void *volumeName, int volumeNameSize, unsigned int *serialNumber,
                         void *maxComponentLength, void *fileSystemFlags, void *fileSystemName, int fileSystemNameSize)
{
    const char *path = rootPath && *rootPath ? rootPath : ".";
    struct statvfs vfs;
    struct stat st;
    if (statvfs(path, &vfs) != 0 || stat(path, &st) != 0) return 0;
    /* f_fsid is 0 on some file systems; the device number then stands for the volume. */
    unsigned long long id = vfs.f_fsid ? vfs.f_fsid : st.st_dev;
    *serialNumber = (unsigned int)(id ^ (id >> 32));
    return 1;
}
