/*
 * Static helpers for file and directory work on disk, nearly all of which catch their own
 * exceptions, log a warning through Global.LogWarning and return a fallback (false, 0, null, an
 * empty string or an empty array) instead of throwing. Writers, copiers and movers first create
 * the destination's parent folder through CreateDirectory. The directory copy and move walk the
 * source tree with paths made relative by NormalizeDirectory's trailing slash. The async reader
 * and writer hand completion to HandlerQueue.main rather than running the callback on the I/O
 * completion thread. Path listings are filtered by a regex on each entry's last name through
 * SelectEntries.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// File processing
/// </summary>
public class MyFile
{
    /// <summary>
    /// 获取文件大小
    /// </summary>
    public static long GetFileSize(string name)
    {
        // Stays 0 when the file is missing or opening it fails, so an absent file cannot be told
        // apart from an empty one.
        long length = 0;

        try
        {
            if (File.Exists(name))
            {
                using (FileStream fs = File.OpenRead(name))
                {
                    length = fs.Length;
                }
            }
        }
        catch (Exception e)
        {
            Global.LogWarning("Get file size failed : " + name + "\n" + e);
        }

        return length;
    }

    /// <summary>
    /// 获取文件扩展名
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static string GetFileExtension(string name)
    {
        string ext = string.Empty;

        // Includes the dot: "data.tar.gz" gives ".gz", and a name without a dot gives an empty
        // string.
        int index = name.LastIndexOf(".");
        if (index != -1)
        {
            ext = name.Substring(index);
        }

        return ext;
    }

    /// <summary>
    /// 获取文件MD5值
    /// </summary>
    public static string GetFileMD5(string name)
    {
        try
        {
            using (Stream fs = File.OpenRead(name))
            {
                // The digest is 16 bytes; BitConverter renders them as "A1-B2-..." and the dashes
                // are removed, giving 32 hex characters.
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

                byte[] hash = md5.ComputeHash(fs);
                string hashStr = BitConverter.ToString(hash);
                return hashStr.Replace("-", string.Empty).ToUpper();
            }
        }
        catch
        {
            // Unlike the other readers, a failure here is not logged; callers only see an empty
            // string.
            return string.Empty;
        }
    }

    /// <summary>
    /// 读取文本
    /// </summary>
    public static string ReadText(string name)
    {
        string text;

        try
        {
            text = File.ReadAllText(name);
        }
        catch(Exception e)
        {
            Global.LogWarning("Read text failed : " + name + "\n" + e);
            // An unreadable file and an empty file both come back as an empty string.
            text = string.Empty;
        }

        return text;
    }

    /// <summary>
    /// 写入文本
    /// </summary>
    public static bool WriteText(string name, string text)
    {
        bool success;

        try
        {
            // GetDirectoryName of a bare file name is empty, which CreateDirectory accepts as
            // success, so writing to the working folder needs no directory.
            CreateDirectory(Path.GetDirectoryName(name));
            File.WriteAllText(name, text);
            success = true;
        }
        catch(Exception e)
        {
            Global.LogWarning("Write text failed : " + name + "\n" + e);
            success = false;
        }

        return success;
    }

    /// <summary>
    /// 读取二进制数据
    /// </summary>
    public static byte[] ReadBytes(string name)
    {
        byte[] bytes;

        try
        {
            bytes = File.ReadAllBytes(name);
        }
        catch (Exception e)
        {
            Global.LogWarning("Read bytes failed : " + name + "\n" + e);
            // Callers must check for null, as ReadTexture does; an empty file gives a zero-length
            // array instead.
            bytes = null;
        }

        return bytes;
    }

    /// <summary>
    /// 写入二进制数据
    /// </summary>
    public static bool WriteBytes(string name, byte[] bytes)
    {
        bool success;

        try
        {
            CreateDirectory(Path.GetDirectoryName(name));
            File.WriteAllBytes(name, bytes);
            success = true;
        }
        catch (Exception e)
        {
            Global.LogWarning("Write bytes failed : " + name + "\n" + e);
            success = false;
        }

        return success;
    }

    /// <summary>
    /// 异步读取二进制数据（回调在主线程）
    /// </summary>
    public static void ReadBytesAsync(string name, Action<byte[]> callback)
    {
        try
        {
            // The buffer is sized from the length at open time and filled by a single BeginRead;
            // the stream stays open until the queued handler closes it.
            FileStream fs = new FileStream(name, FileMode.Open, FileAccess.Read);
            byte[] bytes = new byte[fs.Length];
            fs.BeginRead(bytes, 0, bytes.Length, delegate (IAsyncResult ar)
            {
                // The completion is queued on HandlerQueue.main, so EndRead, Close and the
                // callback all run when that queue is processed rather than on the thread that
                // finished the read.
                HandlerQueue.main.Add(delegate ()
                {
                    // EndRead gives the read's error; a failed or short read, as a failed open, is
                    // logged and runs no callback.
                    try { if (fs.EndRead(ar) < bytes.Length) throw new EndOfStreamException(); }
                    catch (Exception e) { fs.Close(); Global.LogWarning("Read bytes async failed : " + name + "\n" + e); return; }
                    fs.Close();
                    if (callback != null) callback(bytes);
                });
            }, null);
        }
        catch (Exception e)
        {
            // Reached when opening or starting the read fails; the callback is then never called.
            Global.LogWarning("Read bytes async failed : " + name + "\n" + e);
        }
    }

    /// <summary>
    /// 异步写入二进制数据（回调在主线程）
    /// </summary>
    public static void WriteBytesAsync(string name, byte[] bytes, Action callback = null)
    {
        try
        {
            CreateDirectory(Path.GetDirectoryName(name));
            // FileMode.Create makes a new file or truncates an existing one before the write
            // starts.
            FileStream fs = new FileStream(name, FileMode.Create);
            fs.BeginWrite(bytes, 0, bytes.Length, delegate (IAsyncResult ar)
            {
                HandlerQueue.main.Add(delegate ()
                {
                    // EndWrite gives the write's error; a failed write is logged and runs no callback.
                    try { fs.EndWrite(ar); }
                    catch (Exception e) { fs.Close(); Global.LogWarning("Write bytes async failed : " + name + "\n" + e); return; }
                    fs.Close();
                    if (callback != null) callback();
                });
            }, null);
        }
        catch (Exception e)
        {
            // As with the reader, a failure to open or start the write is logged here and the
            // callback never runs.
            Global.LogWarning("Write bytes async failed : " + name + "\n" + e);
        }
    }

    /// <summary>
    /// 读取图片
    /// </summary>
    public static Texture2D ReadTexture(string name, TextureFormat format = TextureFormat.ARGB32)
    {
        Texture2D texture = null;
        // ReadBytes returns null on failure, which leaves the result null rather than an empty
        // texture.
        byte[] bytes = ReadBytes(name);
        if (bytes != null)
        {
            // The 0x0 size is a placeholder; LoadImage replaces the size with that of the decoded
            // PNG or JPG.
            texture = new Texture2D(0, 0, format, false);
            texture.LoadImage(bytes);
        }

        return texture;
    }

    /// <summary>
    /// 复制文件（会覆盖已存在文件）
    /// </summary>
    public static bool CopyFile(string srcPath, string destPath)
    {
        bool success;

        try
        {
            CreateDirectory(Path.GetDirectoryName(destPath));
            // The third argument allows overwriting an existing destination file.
            File.Copy(srcPath, destPath, true);
            success = true;
        }
        catch (Exception e)
        {
            Global.LogWarning("Copy file failed : " + srcPath + " --> " + destPath + "\n" + e);
            success = false;
        }

        return success;
    }

    /// <summary>
    /// 移动文件（会覆盖已存在文件）
    /// </summary>
    public static bool MoveFile(string srcPath, string destPath)
    {
        // Identical strings return at once; without this, DeleteFile(destPath) below would remove
        // the source before the move.
        if (srcPath == destPath) return true;

        bool success;

        try
        {
            CreateDirectory(Path.GetDirectoryName(destPath));
            // A missing source is not an error: nothing is moved and true is still returned.
            if (ExistsFile(srcPath))
            {
                // File.Move(string, string) throws if the destination exists, so any old
                // destination file is removed first to give the overwrite behaviour.
                DeleteFile(destPath);
                File.Move(srcPath, destPath);
            }
            success = true;
        }
        catch (Exception e)
        {
            Global.LogWarning("Move file failed : " + srcPath + " --> " + destPath + "\n" + e);
            success = false;
        }

        return success;
    }

    /// <summary>
    /// 删除文件
    /// </summary>
    public static bool DeleteFile(string path)
    {
        bool success;

        try
        {
            // Deleting a file that does not exist counts as success.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            success = true;
        }
        catch (Exception e)
        {
            Global.LogWarning("Delete file failed : " + path + "\n" + e);
            success = false;
        }

        return success;
    }

    /// <summary>
    /// 检测文件是否存在
    /// </summary>
    public static bool ExistsFile(string path)
    {
        bool exists;

        try
        {
            exists = File.Exists(path);
        }
        catch (Exception e)
        {
            Global.LogWarning("Check file exists failed : " + path + "\n" + e);
            exists = false;
        }

        return exists;
    }

    /// <summary>
    /// 创建目录
    /// </summary>
    public static bool CreateDirectory(string path)
    {
        // Null or empty means there is no folder to make, for example the parent of a bare file
        // name, and is treated as success.
        if (string.IsNullOrEmpty(path)) return true;

        bool success;

        try
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            success = true;
        }
        catch (Exception e)
        {
            Global.LogWarning("Create directory failed : " + path + "\n" + e);
            success = false;
        }

        return success;
    }

    /// <summary>
    /// 复制目录（仅子目录及文件，且会覆盖已存在文件）
    /// </summary>
    public static bool CopyDirectory(string srcPath, string destPath)
    {
        bool success;

        try
        {
            // Both paths end in "/" after this, so cutting srcPath.Length characters off a listed
            // entry leaves a relative path: with source "Data" and target "Out", "Data/sub/f.txt"
            // becomes "sub/f.txt" and then "Out/sub/f.txt".
            srcPath = NormalizeDirectory(srcPath);
            destPath = NormalizeDirectory(destPath);

            Directory.CreateDirectory(destPath);

            string[] directories = Directory.GetDirectories(srcPath, "*", SearchOption.AllDirectories);
            string[] files = Directory.GetFiles(srcPath, "*", SearchOption.AllDirectories);

            // Every folder is created before any file is copied, so each File.Copy finds its
            // target folder; empty source folders are reproduced too.
            for (int i = 0; i < directories.Length; i++)
            {
                string relativePath = directories[i].Substring(srcPath.Length);
                Directory.CreateDirectory(destPath + relativePath);
            }

            for (int i = 0; i < files.Length; i++)
            {
                string relativePath = files[i].Substring(srcPath.Length);
                // The first exception ends the loop; files copied up to that point stay in the
                // target.
                File.Copy(files[i], destPath + relativePath, true);
            }

            success = true;
        }
        catch (Exception e)
        {
            Global.LogWarning("Copy directory failed : " + srcPath + " --> " + destPath + "\n" + e);
            success = false;
        }

        return success;
    }

    /// <summary>
    /// 移动目录（仅子目录及文件，且会覆盖已存在文件）
    /// </summary>
    public static bool MoveDirectory(string srcPath, string destPath)
    {
        // The plain string check runs before normalizing, so "a" and "a/" are not seen as the same
        // folder here.
        if (srcPath == destPath) return true;

        bool success;

        try
        {
            srcPath = NormalizeDirectory(srcPath);
            destPath = NormalizeDirectory(destPath);

            Directory.CreateDirectory(destPath);

            string[] directories = Directory.GetDirectories(srcPath, "*", SearchOption.AllDirectories);
            string[] files = Directory.GetFiles(srcPath, "*", SearchOption.AllDirectories);

            for (int i = 0; i < directories.Length; i++)
            {
                string relativePath = directories[i].Substring(srcPath.Length);
                // Folders are created first, as in CopyDirectory, so each MoveFile finds its
                // parent in place.
                Directory.CreateDirectory(destPath + relativePath);
            }

            success = true;
            for (int i = 0; i < files.Length; i++)
            {
                string relativePath = files[i].Substring(srcPath.Length);
                // MoveFile logs and returns false rather than throwing, so a failed file does not
                // stop the loop; it is remembered instead.
                success &= MoveFile(files[i], destPath + relativePath);
            }

            // The source tree is removed only when every file moved, so a file that failed stays.
            if (success) Directory.Delete(srcPath, true);
        }
        catch (Exception e)
        {
            Global.LogWarning("Move directory failed : " + srcPath + " --> " + destPath + "\n" + e);
            success = false;
        }

        return success;
    }

    /// <summary>
    /// 删除目录
    /// </summary>
    public static bool DeleteDirectory(string path, bool recursive = false)
    {
        bool success;

        try
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, recursive);
                // After a real deletion the calling thread blocks for 200 ms; nothing waits when
                // the folder is absent.
                System.Threading.Thread.Sleep(200);
            }
            success = true;
        }
        catch (Exception e)
        {
            Global.LogWarning("Delete directory failed : " + path + "\n" + e);
            success = false;
        }

        return success;
    }

    /// <summary>
    /// 检测目录是否存在
    /// </summary>
    public static bool ExistsDirectory(string path)
    {
        bool exists;

        try
        {
            // Directory.Exists returns false rather than throwing for most bad input, so the catch
            // rarely decides the result.
            exists = Directory.Exists(path);
        }
        catch (Exception e)
        {
            Global.LogWarning("Check directory exists failed : " + path + "\n" + e);
            exists = false;
        }

        return exists;
    }

    /// <summary>
    /// 统一化目录字符串格式
    /// </summary>
    public static string NormalizeDirectory(string path)
    {
        path = NormalizePath(path);
        // An empty path is left empty instead of becoming "/", the root; "a\b" becomes "a/b/".
        if (path != string.Empty && !path.EndsWith("/"))
        {
            path += "/";
        }
        return path;
    }

    /// <summary>
    /// 统一化路径字符串格式
    /// </summary>
    public static string NormalizePath(string path)
    {
        // Only backslashes change; case, "." and ".." segments and duplicate slashes are kept as
        // given.
        return path.Replace('\\', '/');
    }

    /// <summary>
    /// 转换为当前平台的路径字符串格式
    /// </summary>
    public static string PlatformPath(string path)
    {
        // Both separator kinds are mapped, so mixed input such as "a/b\c" comes out with one
        // separator throughout.
        return path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
    }

    /// <summary>
    /// 选择符合条件的路径
    /// </summary>
    public static string[] SelectEntries(string[] entries, string selectPattern)
    {
        List<string> list = new List<string>();

        foreach (string temp in entries)
        {
            string entry = NormalizePath(temp);

            // The trailing slash is trimmed first so a folder written as "x/y/" still yields "y";
            // the pattern tests only this last name, never the parent folders.
            string name = Path.GetFileName(entry.TrimEnd("/".ToCharArray()));

            // IsMatch finds the pattern anywhere in the name, so "txt" also matches "a.txt.bak";
            // anchors such as "\.txt$" are needed for an exact suffix.
            if (Regex.IsMatch(name, selectPattern, RegexOptions.IgnoreCase))
            {
                // Returned entries are the normalized, forward-slash form, not the input strings.
                list.Add(entry);
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// 获取路径下符合条件的文件
    /// </summary>
    public static string[] GetFiles(string path, string regexPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
    {
        string[] files, result;

        try
        {
            // All entries are listed with "*" and filtered afterwards, because the regex is richer
            // than a file-system wildcard.
            files = Directory.GetFiles(path, "*", searchOption);
            result = SelectEntries(files, regexPattern);
        }
        catch (Exception e)
        {
            Global.LogWarning("Get files failed from : " + path + "\n" + e);
            // Failure gives an empty array, not null as ReadBytes does, so callers can loop over
            // the result directly.
            result = new string[0];
        }

        return result;
    }

    /// <summary>
    /// 获取路径下符合条件的目录
    /// </summary>
    public static string[] GetDirectories(string path, string regexPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
    {
        string[] dirs, result;

        try
        {
            dirs = Directory.GetDirectories(path, "*", searchOption);
            result = SelectEntries(dirs, regexPattern);
        }
        catch (Exception e)
        {
            Global.LogWarning("Get directories failed from : " + path + "\n" + e);
            result = new string[0];
        }

        return result;
    }

    /// <summary>
    /// 获取当前工作目录
    /// </summary>
    public static string GetCurrentDirectory()
    {
        string dir;

        try
        {
            // The result ends in "/", ready for concatenating a relative path.
            dir = NormalizeDirectory(Directory.GetCurrentDirectory());
        }
        catch (Exception e)
        {
            Global.LogWarning("Get current directory failed\n" + e);
            dir = string.Empty;
        }

        return dir;
    }
}
