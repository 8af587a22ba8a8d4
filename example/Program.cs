// The host program's part: lists the attached devices, then logs their number.
using System;
using System.Threading;
using DeviceService;
using WebLogWrapper;

AndroidDeviceService service = AndroidDeviceService.GetInstance();
service.Init();
// The device list is filled by background threads, so this pause gives the first adb poll time to
// arrive.
Thread.Sleep(1000);
int count;
// Taken under the same lock ThreadProc uses, so the count and the printed serials come from one
// list state.
lock (service.m_deviceList)
{
    count = service.m_deviceList.Count;
    foreach (string serial in service.m_deviceList)
    {
        Console.WriteLine("device: " + serial);
    }
}
service.Dispose();

CWebLogWrapper webLog = CWebLogWrapper.getInstance();
webLog.AddUserLog(new WebLogInfo { OP_ID = (int)UserOperation.USER_OPERATION_DEVICE_NUM, Param = count.ToString() });
// The entry is sent by the background loop, so the pause lets it go out before Dispose ends that
// loop.
Thread.Sleep(1000);
Console.WriteLine("user: " + webLog.GetUserID() + " " + webLog.GetUserGuid());
webLog.Dispose();
