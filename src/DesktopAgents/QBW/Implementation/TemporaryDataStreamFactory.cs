/*
 * Hands out scratch streams backed by temporary files that delete themselves on close, and falls
 * back to an in-memory stream when no file can be made. The first call searches a fixed list of
 * directories under a lock, keeps the first one where a file could be created and returns that
 * file. Later calls create a new GUID-named file in the remembered directory. File-system access
 * goes through three delegates, so the internal constructor can substitute them while the public
 * one uses the real APIs.
 */
using Serilog;
using Serilog.Context;
using Serilog.Core;
using Strongbox.Services.Implementation;
using System;
using System.IO;

namespace DesktopAgents.QBW.Implementation
{
    public class TemporaryDataStreamFactory : ServiceBase, ITemporaryDataStreamFactory
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="TemporaryDataStreamFactory"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public TemporaryDataStreamFactory(ILogger logger = null)
            : this(Directory.Exists, path => Directory.CreateDirectory(path), filePath => TemporaryDataStreamFactory.CreateTempFileStream(filePath, logger), logger)
        {

        }

        private System.Func<string, bool> _directoryExists;
        private System.Func<string, DirectoryInfo> _createDirectory;
        private System.Func<string, Stream> _createTempFile;

        /// <summary>
        /// Takes the directory check, directory creation and file creation as delegates; none is
        /// checked for null, so each must be supplied.
        /// </summary>
        internal TemporaryDataStreamFactory(System.Func<string, bool> directoryExists, System.Func<string, DirectoryInfo> createDirectory, System.Func<string, Stream> createTempFile, ILogger logger = null)
            : base(logger)
        {
            _directoryExists = directoryExists;
            _createDirectory = createDirectory;
            _createTempFile = createTempFile;
        }

        private object _syncRoot = new object();

        /// <summary>
        /// Set to true after the first search whether or not it found a directory, so the search
        /// runs at most once per instance; a null _tempDirectory then sends every call to the
        /// MemoryStream fallback.
        /// </summary>
        private bool _tempDirectoryInitialized = false;

        private string _tempDirectory = null;


        public Stream CreateTemporaryDataStream()
        {
            var logger = Logger.ForContext("MethodName", nameof(CreateTemporaryDataStream));

            if (!_tempDirectoryInitialized)
            {
                // The flag is checked again inside the lock, so when two threads race only one
                // runs the search and the other sees it done.
                lock (_syncRoot)
                {
                    if (!_tempDirectoryInitialized)
                    {
                        Stream stream;
                        if (TryInitializeTemporaryFiles(out stream))
                        {
                            // The search already created a file to test the directory, so that
                            // stream is returned instead of making a second one.
                            return stream;
                        }
                    }
                }
            }
            Stream tempFileStream;
            if (_tempDirectory != null && TryCreateTempFileStream(CreateNewTemporaryFilePath(_tempDirectory), out tempFileStream))
            {
                logger.Information("Saving utf8 encoded data to temporary file on disk.");
                return tempFileStream;
            }

            logger.Warning("Unable to save utf8 encoded data to temporary file on disk. Falling back on memory stream.");
            return new MemoryStream();
        }

        private string CreateNewTemporaryFilePath(string tempDirectory)
        {
            // Trailing backslashes are trimmed before one is added, so C:\Temp\ and C:\Temp both
            // give C:\Temp\ followed by a GUID.
            return $"{tempDirectory.TrimEnd('\\')}\\{Guid.NewGuid()}";
        }

        protected internal virtual bool TryInitializeTemporaryFiles(out Stream tempFileStream)
        {
            var logger = Logger.ForContext("MethodName", nameof(TryInitializeTemporaryFiles));
            try
            {
                logger.Information("Attempting to create a temporary file stream using well-known windows directories.");

                // Candidates are tried in this order: the user's temp path, a folder under local
                // application data, then one under common application data.
                foreach (var directory in new string[]
                {
                    Path.GetTempPath(),
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Finagraph\Temp\Data",
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Finagraph\Temp\"
                })
                {
                    // Any exception, such as failing to create a directory, jumps to the catch
                    // below and ends the search for all remaining candidates.
                    if (!_directoryExists(directory))
                    {
                        _createDirectory(directory);
                    }
                    var tempFilePath = CreateNewTemporaryFilePath(directory);
                    if (TryCreateTempFileStream(tempFilePath, out tempFileStream))
                    {
                        _tempDirectory = directory;
                        _tempDirectoryInitialized = true;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to identify a temporary file directory for the computer environment.");
            }
            // Reached on failure; marking the factory initialized with a null directory stops
            // further searches.
            tempFileStream = null;
            _tempDirectory = null;
            _tempDirectoryInitialized = true;
            return false;
        }

        protected internal bool TryCreateTempFileStream(string tempFilePath, out Stream tempFileStream)
        {
            var logger = Logger.ForContext("MethodName", nameof(TryCreateTempFileStream));
            try
            {
                tempFileStream = _createTempFile(tempFilePath);
                logger.Information("Successfully created the temporary file stream.");
                return true;
            }
            catch (Exception ex)
            {
                logger.Warning(ex, "Failed to create the temporary file stream.");
                tempFileStream = null;
                return false;
            }
        }

        protected internal static Stream CreateTempFileStream(string tempFilePath, ILogger logger)
        {
            // The static helper has no instance logger, so a null one is replaced with a logger
            // that discards events.
            logger ??= Serilog.Core.Logger.None;

            var log = logger.ForContext("MethodName", nameof(CreateTempFileStream));
            try
            {
                var result = CreateTempFileStream(tempFilePath, true);
                log.Information("Successfully created encrypted temporary file stream.");
                return result;
            }
            catch (UnauthorizedAccessException noEncryptionSupport)
            {
                // Only UnauthorizedAccessException triggers the retry without encryption; other
                // errors reach TryCreateTempFileStream, which logs them and reports failure.
                log.Warning(noEncryptionSupport, "Failed to create temporary file with the 'Encrypted' attribute, which is not supported in some computing environments. Attempting to create the temporary file without the 'Encrypted' attribute.");
                return CreateTempFileStream(tempFilePath, false);
            }
        }

        protected internal static Stream CreateTempFileStream(string tempFilePath, bool encrypt)
        {
            // DeleteOnClose removes the file when the stream is disposed, so disposing the stream
            // is how callers clean up.
            var fileOptions = FileOptions.DeleteOnClose;
            if (encrypt)
            {
                fileOptions |= FileOptions.Encrypted;
            }
            // CreateNew throws if the path already exists rather than reusing a file;
            // FileShare.ReadWrite lets other handles open it meanwhile.
            return new FileStream(tempFilePath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite, 4096, fileOptions);
        }
    }
}
