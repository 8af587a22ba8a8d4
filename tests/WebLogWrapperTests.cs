/*
 * Checks that queued records are written in order with escaped values and the user GUID.
 * WEBLOG_FILE points SendLog at a temp file, which is read until both lines appear.
 */
using System;
using System.IO;
using System.Threading;
using WebLogWrapper;
using Xunit;

public class WebLogWrapperTests
{
    [Fact]
    public void UserLogsAreSentInOrder()
    {
        string file = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("WEBLOG_FILE", file);
        CWebLogWrapper webLog = CWebLogWrapper.getInstance();
        WebLogInfo first = new WebLogInfo { OP_ID = (int)UserOperation.USER_OPERATION_SOFTWARE_OPEN };
        webLog.AddUserLog(first);
        webLog.AddUserLog(new WebLogInfo { OP_ID = (int)UserOperation.USER_OPERATION_DEVICE_NUM, Param = "a&b" });

        string[] lines = new string[0];
        // Lines appear only as MessageLoop sends them, so the file is reread for up to about five
        // seconds.
        for (int i = 0; i < 50 && lines.Length < 2; i++)
        {
            Thread.Sleep(100);
            lines = File.ReadAllLines(file);
        }
        webLog.Dispose();

        Assert.Equal(2, lines.Length);
        Assert.StartsWith("op_id=10201&", lines[0]);
        Assert.StartsWith("op_id=12225&", lines[1]);
        // The "&" in Param is escaped as %26, so it cannot split the line into extra fields.
        Assert.Contains("&param=a%26b&", lines[1]);
        Assert.All(lines, line => Assert.Contains("&user_guid=" + webLog.GetUserGuid() + "&", line));
        // GetWebLogInfo returns the first record added, not the latest one.
        Assert.Same(first, webLog.GetWebLogInfo());
    }
}
