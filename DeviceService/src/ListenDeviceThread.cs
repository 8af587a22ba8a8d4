namespace DeviceService
{
    #region DLL Includes

    using System.Collections.Concurrent;
    using System.Linq;
    using System.Threading;

    #endregion

    /// <summary>
    ///     The two device worker threads
    /// </summary>
    public class ListenDeviceThread
    {
        /// <summary>
        ///     _deviceList, the list of the service
        /// </summary>
        public DeviceList m_deviceList;

        /// <summary>
        ///     single instant
        /// </summary>
        private static ListenDeviceThread m_instance = new ListenDeviceThread();

        /// <summary>
        ///     Each change of the attached devices, from ListenThread to ThreadProc
        /// </summary>
        private static BlockingCollection<string[]> m_changes = new BlockingCollection<string[]>();

        /// <summary>
        ///     Set by StopThreads() to end both threads
        /// </summary>
        internal static volatile bool m_stop;

        /// <summary>
        ///     Get the single instant
        /// </summary>
        /// <returns></returns>
        public static ListenDeviceThread GetInstance()
        {
            return m_instance;
        }

        /// <summary>
        ///     Get the device thread: brings m_deviceList in line with each change
        /// </summary>
        public static void ThreadProc()
        {
            while (!m_stop)
            {
                string[] serials;
                if (m_changes.TryTake(out serials, 100))
                {
                    DeviceList deviceList = m_instance.m_deviceList;
                    lock (deviceList)
                    {
                        deviceList.Clear();
                        deviceList.AddRange(serials);
                    }
                }
            }
        }

        /// <summary>
        ///     Interactive thread: asks every half second which devices are attached
        /// </summary>
        public static void ListenThread()
        {
            string[] last = new string[0];
            while (!m_stop)
            {
                string[] serials = AndroidDeviceServiceWrapper.AnGetDeviceList();
                if (!serials.SequenceEqual(last))
                {
                    last = serials;
                    m_changes.Add(serials);
                }
                Thread.Sleep(500);
            }
        }
    }
}
