namespace ValEx
{
    /// <summary>
    /// The core's shared state that content modules report to.
    /// </summary>
    public static class Core
    {
        /// <summary>
        /// The count of content modules loaded; each module raises it once when it binds its switches.
        /// </summary>
        public static int ModuleCount { get; set; }
    }
}
