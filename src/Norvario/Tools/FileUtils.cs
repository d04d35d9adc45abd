using System.IO;
using UnityEngine;

/// <summary>
/// 存档文件读写 (persistentDataPath 下)
/// </summary>
public class FileUtils
{
    /// <summary>
    /// 读取文件, 文件不存在时返回 null
    /// </summary>
    public static string ReadFile(string name)
    {
        string path = Path.Combine(Application.persistentDataPath, name);
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    public static void WriteFile(string name, string text)
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, name), text);
    }
}
