/*
 * Connection and routing values for one message queue, held in plain get/set properties. Each
 * queue is serialized as a child element of ShServiceQueueSettings, with inner elements named
 * after the properties.
 */
namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    public class ShQueueSettings
    {
        #region Members

        /// <summary>
        /// A deserialized object keeps these initial values for any element the XML omits.
        /// </summary>
        private string host = null;
        private string username = null;
        private string password = null;
        /// <summary>
        /// Port starts at -1 rather than 0, so a missing Port element leaves -1.
        /// </summary>
        private int port = -1;
        private bool persistent = false;
        private bool isPriorityQueue = false;
        private string connection = null;
        private string exchange = null;
        private string queue = null;
        private string source = null;
        private string environment = null;

        #endregion

        #region Properties

        public string Host
        {
            get { return (this.host); }
            set { this.host = value; }
        }

        public string Username
        {
            get { return (this.username); }
            set { this.username = value; }
        }

        public string Password
        {
            get { return (this.password); }
            set { this.password = value; }
        }

        public int Port
        {
            get { return (this.port); }
            set { this.port = value; }
        }

        public bool Persistent
        {
            get { return (this.persistent); }
            set { this.persistent = value; }
        }

        public bool IsPriorityQueue
        {
            get { return (this.isPriorityQueue); }
            set { this.isPriorityQueue = value; }
        }

        public string Connection
        {
            get { return (this.connection); }
            set { this.connection = value; }
        }

        public string Exchange
        {
            get { return this.exchange; }
            set { this.exchange = value; }
        }

        public string Queue
        {
            get { return this.queue; }
            set { this.queue = value; }
        }

        public string Source
        {
            get { return this.source; }
            set { this.source = value; }
        }

        public string Environment
        {
            get { return this.environment; }
            set { this.environment = value; }
        }

        #endregion
    }
}
