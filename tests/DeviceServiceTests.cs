/*
 * Checks that the service's device list follows adb's output: it points ADB at a stub program,
 * writes two serials, then one, and waits for the list to match each time.
 */
using System;
using System.IO;
using System.Threading;
using DeviceService;
using Xunit;

public class DeviceServiceTests
{
    /// <summary>
    /// Polls up to 50 times at 100 ms, about five seconds, for the list to reach count entries,
    /// copying it under ThreadProc's lock; it returns null on timeout, so the Equal assertion
    /// fails.
    /// </summary>
    private static string[] Devices(AndroidDeviceService service, int count)
    {
        for (int i = 0; i < 50; i++)
        {
            lock (service.m_deviceList)
            {
                if (service.m_deviceList.Count == count)
                {
                    return service.m_deviceList.ToArray();
                }
            }
            Thread.Sleep(100);
        }
        return null;
    }

    [Fact]
    public void DeviceListFollowsTheAttachedDevices()
    {
        string devices = Path.GetTempFileName();
        File.WriteAllText(devices, "emulator-5554\nR58M12ABC\n");
        // The path climbs four folders from the test output folder to stubs/adb, and ADB_DEVICES
        // hands that stub the temp file.
        Environment.SetEnvironmentVariable("ADB", Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/adb")));
        Environment.SetEnvironmentVariable("ADB_DEVICES", devices);

        AndroidDeviceService service = AndroidDeviceService.GetInstance();
        service.Init();
        Assert.Equal(new[] { "emulator-5554", "R58M12ABC" }, Devices(service, 2));

        // A change in adb's output makes ListenThread queue the new list, and ThreadProc then
        // replaces the contents.
        File.WriteAllText(devices, "R58M12ABC\n");
        Assert.Equal(new[] { "R58M12ABC" }, Devices(service, 1));
        service.Dispose();
    }
}
