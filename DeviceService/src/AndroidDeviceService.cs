namespace DeviceService
{
    #region DLL Includes

    using System;
    using System.Threading;

    #endregion

    /// <summary>
    ///     Android device service
    /// </summary>
    public partial class AndroidDeviceService : IDisposable
    {
        /// <summary>
        ///     _deviceList
        /// </summary>
        public DeviceList m_deviceList;

        /// <summary>
        ///     single instant
        /// </summary>
        private static AndroidDeviceService m_instance;

        /// <summary>
        ///     Interactive thread
        /// </summary>
        private Thread m_listenDeviceThread;

        /// <summary>
        ///     Get the device thread
        /// </summary>
        private Thread m_getDeviceThread;

        /// <summary>
        ///     Get the single instant
        /// </summary>
        /// <returns></returns>
        public static AndroidDeviceService GetInstance()
        {
            // Every call takes the process-wide mutex, so two threads racing here still create
            // only one instance.
            _mut.WaitOne();
            if (null == m_instance)
            {
                if (null == m_instance)
                {
                    m_instance = new AndroidDeviceService();
                }
            }
            _mut.ReleaseMutex();

            return m_instance;
        }

        /// <summary>
        ///     Start ADB server and get the device thread
        /// </summary>
        /// <returns></returns>
        public int Init()
        {
            // The driver is installed and the ADB server started before the device workers run.
            AndroidDeviceServiceWrapper.AnInstallDriver();
            AndroidDeviceServiceWrapper.AnStartAdbServer(0);

            m_getDeviceThread = new Thread(ListenDeviceThread.ThreadProc);
            m_getDeviceThread.Start();

            m_listenDeviceThread = new Thread(ListenDeviceThread.ListenThread);
            m_listenDeviceThread.Start();

            return 0;
        }

        /// <summary>
        /// Private, so the only way to create an instance is GetInstance.
        /// </summary>
        private AndroidDeviceService()
        {
            m_deviceList = new DeviceList();
            // The listener singleton is given this same list, so what the workers collect shows up
            // in m_deviceList. It must be set before Init starts the threads.
            ListenDeviceThread.GetInstance().m_deviceList = m_deviceList;
        }

        /// <summary>
        ///     Destroyed
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.StopThreads();
            }
        }
        /// <summary>
        ///     Destroyed
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Cleanup has already run, so the object needs no finalization.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Mutex
        /// </summary>
        private static Mutex _mut = new Mutex();
    }
}
