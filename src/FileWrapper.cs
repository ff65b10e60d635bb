/*
 * Passes file reads, writes, existence checks, deletes and text-stream creation straight to
 * System.IO.File, counting each kind of call first. The counters are static, so every caller adds
 * to the same totals. PrintResult runs after each increment but has an empty body, so the counts
 * are only kept and never reported.
 */
using System.IO;

public static class FileWrapper
{
    // debug purposes
    static int readsNum;
    static int writesNum;
    static int existsNum;
    static int deleteNum;
    static int createTextNum;

    public static bool Exists(string path)
    {
        existsNum++;
        PrintResult();
        return File.Exists(path);
    }

    public static void WriteAllText(string path, string text)
    {
        // Text writes and byte writes share one counter; text reads and byte reads share another.
        writesNum++;
        PrintResult();
        File.WriteAllText(path, text);
    }

    public static string ReadAllText(string path)
    {
        readsNum++;
        PrintResult();
        return File.ReadAllText(path);
    }

    public static void WriteAllBytes(string path, byte[] data)
    {
        writesNum++;
        PrintResult();
        File.WriteAllBytes(path, data);
    }

    public static byte[] ReadAllBytes(string path)
    {
        readsNum++;
        PrintResult();
        return File.ReadAllBytes(path);
    }

    public static void Delete(string path)
    {
        deleteNum++;
        PrintResult();
        File.Delete(path);
    }

    public static StreamWriter CreateText(string path)
    {
        createTextNum++;
        PrintResult();
        return File.CreateText(path);
    }

    static void PrintResult()
    {
    }
}
