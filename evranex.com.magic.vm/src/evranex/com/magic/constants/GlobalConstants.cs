namespace evranex.com.magic.constants
{
    /// <summary>
    /// Names shared by the app and the files it exchanges with the reader.
    /// </summary>
    public static class GlobalConstants
    {
        /// <summary>
        /// The reader's configuration file, kept in Config.ReaderConfigFilePath.
        /// </summary>
        public const string READER_CONFIG_JSON_FILE_NAME = "readerConfig.json";
    }
}
