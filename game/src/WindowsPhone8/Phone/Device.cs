namespace WindowsPhone8.Phone
{
#if !UNITY_WP8_SDK
    /// <summary>
    /// Represents the device the app is running on.
    /// </summary>
    public static class Device
    {
        #region Public properties

        /// <summary>
        /// Gets the total memory usage of the app.
        /// </summary>
        /// <value>
        /// Always zero outside the device.
        /// </value>
        public static long TotalMemoryUsage
        {
            get
            {
                return 0L;
            }
        }

        /// <summary>
        /// Gets the current memory usage of the app.
        /// </summary>
        /// <value>
        /// Always zero outside the device.
        /// </value>
        public static long CurrentMemoryUsage
        {
            get
            {
                return 0L;
            }
        }

        /// <summary>
        /// Gets the memory usage limit of the app.
        /// </summary>
        /// <value>
        /// Always zero outside the device.
        /// </value>
        public static long MemoryUsageLimit
        {
            get
            {
                return 0L;
            }
        }

        /// <summary>
        /// Gets the peak memory usage of the app.
        /// </summary>
        /// <value>
        /// Always zero outside the device.
        /// </value>
        public static long PeakMemoryUsage
        {
            get
            {
                return 0L;
            }
        }

        #endregion
    }
#endif
}
