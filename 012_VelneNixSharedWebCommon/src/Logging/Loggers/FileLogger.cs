/*
 * Gives each concrete logger type T a lazily created singleton that formats entries and appends
 * them to the file named by FullFilePath. A log call builds one text entry and puts it on
 * messageQueue. The queue's Enqueued event then calls back into this class, which drains the queue
 * under a lock and appends each entry before Enqueue returns, so the write happens on the caller's
 * thread. T must derive from this class, because the level methods cast Instance to FileLogger<T>,
 * and it must have a non-public parameterless constructor.
 */
using VelneNix.Shared.WebCommon.Interfaces;
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace VelneNix.Shared.WebCommon.Logging.Loggers
{
    public abstract class FileLogger<T> : IFileLogger where T : class
    {
        public abstract string FullFilePath { get; }

        public enum LogAction { Trace = 0, Info = 1, Warn = 2, Error = 3 }

        #region Singleton

        private static readonly object lockObj = new object();
        /// <summary>
        /// Static fields in a generic class exist once per closed type, so each T gets its own
        /// instance and lock.
        /// </summary>
        private static T _instance;
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (lockObj)
                    {
                        if (_instance == null)
                        {
                            _instance = CreateInstance();
                        }
                    }
                }
                return _instance;
            }
        }

        #endregion

        #region Messages

        private readonly object _messageLocker = new object();
        public MessageQueue<string> messageQueue = new MessageQueue<string>();

        #endregion

        #region Constructors

        protected FileLogger()
        {
            if (!messageQueue.IsEnqueueEventHandlerRegistered())
                messageQueue.Enqueued += MessageQueue_Enqueued; 
        }

        #endregion

        #region Log Functions

        /// <summary>
        /// The level methods route through Instance rather than this, so entries reach the
        /// singleton's queue and file even when called on another object.
        /// </summary>
        public virtual void Trace(string message)
        {
            (Instance as FileLogger<T>).Log(LogAction.Trace, message);
        }
        public virtual void Info(string message)
        {
            (Instance as FileLogger<T>).Log(LogAction.Info, message);
        }
        public virtual void Warn(string message)
        {
            (Instance as FileLogger<T>).Log(LogAction.Warn, message);
        }
        public virtual void Error(string message)
        {
            (Instance as FileLogger<T>).Log(LogAction.Error, message);
        }
        /// <summary>
        /// e must be non-null, since its Message and StackTrace are read directly.
        /// </summary>
        public virtual void Error(string message, Exception e)
        {
            (Instance as FileLogger<T>).Log(LogAction.Error, message, e.Message, e.StackTrace);
        }
        public virtual void Log(LogAction action, string message)
        {
            Log(action, message, null, null);
        }
        public virtual void Log(LogAction action, string message, string exceptionMessage, string stackTrace)
        {
            StringBuilder sb = new StringBuilder();
            // An entry starts with the local time as yyyy-MM-dd HH:mm:ss in brackets, followed by
            // the level name such as [Warn]. Then come the message and, when non-empty, the
            // exception message and stack trace, each ending in a newline.
            sb.Append(string.Format("[{0:yyyy-MM-dd HH:mm:ss}] ", DateTime.Now));
            sb.Append(string.Format("[{0}] ", action));
            sb.AppendLine(message);
            if (!string.IsNullOrEmpty(exceptionMessage))
                sb.AppendLine(exceptionMessage);
            if (!string.IsNullOrEmpty(stackTrace))
                sb.AppendLine(stackTrace);

            messageQueue.Enqueue(sb.ToString());
        }

        private static T CreateInstance()
        {
            // Only non-public instance constructors are searched, so a T with just a public
            // parameterless constructor fails here.
            var ctor = typeof(T).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0], new ParameterModifier[0]);
            if (ctor == null)
                throw new Exception("Type is missing private or protected constructor without args: " + typeof(T).FullName);
            try
            {
                var instance = ctor.Invoke(new object[0]) as T;
                return instance;
            }
            catch (Exception e)
            {
                throw new Exception("Failed to create new signleton instance for type: " + typeof(T).FullName, e);
            }
        }

        #endregion

        #region Event Handlers

        private void MessageQueue_Enqueued(object sender, EventArgs e)
        {
            lock (_messageLocker)
            {
                // Entries are written one at a time in queue order. FullFilePath is read for each
                // entry, and a missing directory is created before appending.
                while (messageQueue.Count > 0)
                {
                    string item = messageQueue.Dequeue();

                    FileInfo fileInfo = new FileInfo(FullFilePath);
                    if (!Directory.Exists(fileInfo.DirectoryName))
                        Directory.CreateDirectory(fileInfo.DirectoryName);

                    File.AppendAllText(FullFilePath, item);
                }
            }
        }

        #endregion
    }
}
