using System.IO.Compression;
using System.Runtime.InteropServices;

namespace BeldeRex.Data;

/// <summary>
/// Represents a static class for helping with files
/// </summary>
public static class FileHelper
{
    /// <summary>
    /// These are the Win32 error codes for a sharing violation and a lock violation.
    /// </summary>
    private const int ERROR_SHARING_VIOLATION = 32;
    private const int ERROR_LOCK_VIOLATION = 33;

    /// <summary>
    /// Checks to see if a file is locked and can't be accessed
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static bool IsFileLocked(string fileName, FileAccess access = FileAccess.ReadWrite)
    {
        // A blank name throws ArgumentNullException even when the string is empty rather than
        // null.
        if (string.IsNullOrWhiteSpace(fileName))
        {
            throw new ArgumentNullException(nameof(fileName));
        }
        FileInfo file = new(fileName);
        return file.IsFileLocked(access);
    }

    /// <summary>
    /// Checks to see if a <see cref="FileInfo"/> is locked and can't be accessed
    /// </summary>
    /// <param name="fileInfo"></param>
    /// <returns></returns>
    public static bool IsFileLocked(this FileInfo fileInfo, FileAccess access = FileAccess.ReadWrite)
    {
        if (fileInfo is null)
        {
            throw new ArgumentNullException(nameof(fileInfo));
        }
        try
        {
            // A missing file counts as not locked, so callers cannot tell "absent" from "free".
            if (!fileInfo.Exists)
            {
                return false;
            }
            using FileStream stream = fileInfo.Open(FileMode.Open, access);
            stream.Close();
        }
        catch (IOException ex)
        {
            return IsFileLocked(ex);
        }
        return false;
    }

    /// <summary>
    /// Checks an <see cref="IOException"/> to see if a <see cref="FileInfo"/> is locked and can't be accessed
    /// </summary>
    /// <param name="exception"></param>
    /// <returns></returns>
    public static bool IsFileLocked(this IOException exception)
    {
        // The low 16 bits of the HRESULT hold the Win32 error code. For example, 0x80070020 masked
        // with 0xFFFF gives 32.
        var errorCode = Marshal.GetHRForException(exception) & ((1 << 16) - 1);
        // Other IO errors, such as a path that is not found, report false rather than locked.
        return errorCode == ERROR_SHARING_VIOLATION || errorCode == ERROR_LOCK_VIOLATION;
    }

    /// <summary>
    /// Returns all the files that match the searchFilters, searchOptions, from a given <see cref="DirectoryInfo"/>
    /// </summary>
    /// <param name="directory"></param>
    /// <param name="searchOption"></param>
    /// <param name="searchFilters"></param>
    /// <returns></returns>
    public static FileInfo[] GetFiles(this DirectoryInfo directory,
                                        SearchOption searchOption = SearchOption.TopDirectoryOnly,
                                        params string[] searchFilters)
    {
        // Results are concatenated per filter, so a file that matches several filters appears once
        // for each match. An empty filter list returns an empty array.
        List<FileInfo> allFilesList = new();
        foreach (var filter in searchFilters)
        {
            allFilesList.AddRange(directory.GetFiles(filter, searchOption));
        }
        return allFilesList.ToArray();
    }

    /// <summary>
    /// Returns all the files that match the searchFilters, searchOptions, from a given <paramref name="paths">set of paths</paramref>
    /// </summary>
    /// <param name="paths"></param>
    /// <param name="searchOption"></param>
    /// <param name="searchFilters"></param>
    /// <returns></returns>
    public static FileInfo[] GetFiles(this string[] paths,
                                            SearchOption searchOption = SearchOption.TopDirectoryOnly,
                                            params string[] searchFilters)
    {
        List<FileInfo> allFilesList = new();
        foreach (var path in paths)
        {
            // A directory that does not exist throws here and stops the whole search.
            allFilesList.AddRange((new DirectoryInfo(path)).GetFiles(searchOption, searchFilters));
        }
        return allFilesList.ToArray();
    }

    /// <summary>
    /// Returns all the files that match the searchFilters, searchOptions, from a given <paramref name="paths">set of paths</paramref>
    /// </summary>
    /// <param name="paths"></param>
    /// <param name="searchOption"></param>
    /// <param name="searchFilters"></param>
    /// <returns></returns>
    public static async Task<IEnumerable<string>> GetFileNamesAsync(this string[] paths,
                                            SearchOption searchOption = SearchOption.TopDirectoryOnly,
                                            params string[] searchFilters)
    {
        List<string> fileList = new();
        foreach (var path in paths)
        {
            foreach (var filter in searchFilters)
            {
                // The calls are awaited one after another, so the list is never written from two
                // tasks at once. Running them in parallel would need a thread-safe collection.
                await Task.Run(() => fileList.AddRange(Directory.GetFiles(path, filter, searchOption)));
            }
        }
        return fileList;
    }

    /// <summary>
    /// Opens a given archive fileName 
    /// </summary>
    public static ZipArchive OpenArchiveReadOnly(string fileName)
        => OpenArchiveReadOnly(new FileInfo(fileName));

    /// <summary>
    /// Opens a given archive as <see cref="ZipArchive"/>
    /// </summary>
    /// <param name="fileInfo"></param>
    /// <returns></returns>
    public static ZipArchive OpenArchiveReadOnly(this FileInfo fileInfo)
    {
        var stream = fileInfo.OpenRead();
        try
        {
            return new(stream, ZipArchiveMode.Read, false);
        }
        catch
        {
            // The archive owns the stream only once it is made.
            stream.Dispose();
            throw;
        }
    }
}
