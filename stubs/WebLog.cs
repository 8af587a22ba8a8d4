// Stand-in for the types and exports of the maker's native web-log library, which is not to be had.
// A line that the library would send to the log server is appended to the file that WEBLOG_FILE
// names, weblog.txt by default.
using System;
using System.IO;
using System.Runtime.InteropServices;

public struct IWebLog {
}

public struct MFileInfo {
}

public static unsafe class Module1 {
    public static IWebLog* CreateExportObj() {
        return (IWebLog*)NativeMemory.Alloc((nuint)sizeof(IWebLog));
    }

    public static void DestroyExportObj(IWebLog* pWebLog) {
        NativeMemory.Free(pWebLog);
    }

    // Made once, then kept in the user's local application data, so that it is the same on the next run.
    public static string GetUserGuid() {
        string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
        string path = Path.Combine(folder, "weblog_user.guid");
        if (!File.Exists(path)) {
            File.WriteAllText(path, Guid.NewGuid().ToString());
        }

        return File.ReadAllText(path);
    }

    public static string GetUserID() {
        return Environment.UserName;
    }

    public static void SendLog(IWebLog* pWebLog, string line) {
        File.AppendAllText(Environment.GetEnvironmentVariable("WEBLOG_FILE") ?? "weblog.txt", line + "\n");
    }
}
