namespace DeviceService
{
    /// <summary>
    ///     Android device service
    /// </summary>
    public partial class AndroidDeviceService
    {
        /// <summary>
        ///     Ends the two threads that Init started and waits for them
        /// </summary>
        private void StopThreads()
        {
            ListenDeviceThread.m_stop = true;
            m_listenDeviceThread?.Join();
            m_getDeviceThread?.Join();
            ListenDeviceThread.m_stop = false;
        }
    }
}
