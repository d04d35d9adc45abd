using System.IO;
using UnityEngine;

/// <summary>
/// 存档文件读写 (persistentDataPath 下)
/// </summary>
public class FileUtils
{
    /// <summary>
    /// 读取文件, 文件不存在时抛出异常
    /// </summary>
    public static string ReadFile(string name)
    {
        return File.ReadAllText(Path.Combine(Application.persistentDataPath, name));
    }

    public static void WriteFile(string name, string text)
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, name), text);
    }
}
