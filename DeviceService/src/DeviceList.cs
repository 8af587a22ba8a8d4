namespace DeviceService
{
    #region DLL Includes

    using System.Collections.Generic;

    #endregion

    /// <summary>
    ///     The serial numbers of the attached devices, as adb lists them
    /// </summary>
    public class DeviceList : List<string>
    {
    }
}
